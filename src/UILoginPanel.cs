/*
 * Runs the login splash: Appear plays loginTitle on the GameIcon animation, waits for the clip's
 * length plus 1.5 seconds, then enters the game hall. For example, a 2-second clip reaches the
 * hall after 3.5 seconds. Deactivating the panel earlier stops the coroutine, and the hall is not
 * entered.
 */
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.GameUI;
using Assets.Scripts.GameFrame.InfoManager;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILoginPanel : UIBasePanel
{
    private Animation m_animation;
    public UILoginPanel() : base() { }

    public override void Appear()
    {
        base.Appear();
        StartCoroutine(loadResources());
    }

    public override void InitComponent()
    {
        base.InitComponent();
        m_animation = m_Transform.Find("GameIcon").GetComponent<Animation>();
    }

    private IEnumerator loadResources()
    {
        m_animation.Play("loginTitle");

        yield return new WaitForSeconds(m_animation.GetClip("loginTitle").length);
        yield return new WaitForSeconds(1.5f);

        GameManager.EnterGameHall();
    }
}
