/*
 * Shows the help screen; its only control, root/back, hides the panel through UIPanelManager and
 * is wired in InitComponent rather than in an InitEvent override.
 */
using Assets.Scripts.GameFrame.GameData;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class GameHelpPanel : UIBasePanel
    {
        private GameObject back;

        public GameHelpPanel()
        {

        }

        public override void InitComponent()
        {
            base.InitComponent();
            back = this.m_Transform.Find("root/back").gameObject;
            UIEventTriggerListener.Get(back).OnClick = this.onback;
        }

        private void onback(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }
    }
}
