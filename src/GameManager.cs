/*
 * Runs game startup from Start. It applies the saved volumes, creates the UI panel manager, clears
 * all panels, loads the hall scene by name and records GameHall as the current step. That step is
 * set after LoadScene is called; since LoadScene switches scenes on the next frame, the step is
 * set before the hall scene loads.
 */
using Assets.Scripts.GameFrame.GameUI;
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.GameFrame.GameData;

public class GameManager : MonoBehaviour
{
    public GameManager() : base() { }

    void Start()
    {
        StartGame();
    }
    void Update()
    {

    }

    void StartGame()
    {
        GameSetting.Init();
        TSingleton<UIPanelManager>.CreateInstance();
        EnterGameHall();
        TSingleton<GameDataManager>.Instance.CurGameSetp = GameStatues.GameHall;
    }

    /// <summary>
    /// 点击开始游戏
    /// </summary>
    public static void EnterGameHall()
    {
        TSingleton<UIPanelManager>.Instance.RemoveAllPanel();
        SceneManager.LoadScene(GlobDefine.GameHallScene);
    }
}
