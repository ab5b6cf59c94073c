/*
 * Shows whether a given player is one of the lovers, and if so shows both lovers' portraits.
 * InitComponent finds the child objects and attaches a StandardGameCorePlayerItem to each portrait
 * slot; InitEvent makes a click on the mask hide the page. Show must come after both, since it
 * uses the found objects and portrait items.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.GameFrame.GameData;
using DG.Tweening;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    /// <summary>
    /// 查看情侣身份
    /// </summary>
    public class CheckLoverIdentityComponent : UIBaseComponent
    {
        //返回按钮
        private GameObject m_objBackBtn;

        //人物图像UI
        private StandardGameCorePlayerItem m_role1;
        private StandardGameCorePlayerItem m_role2;

        GameObject isqinglv;
        GameObject bushiqingnv;

        /// <summary>
        /// 初始化组件
        /// </summary>
        public override void InitComponent()
        {
            base.InitComponent();
            // The prefab starts this page hidden.
            gameObject.CustomSetActive(false);

            m_objBackBtn = m_Transform.Find("mask").gameObject;

            isqinglv = m_Transform.Find("GameObject").gameObject;
            bushiqingnv = m_Transform.Find("Text").gameObject;
            // AddComponent adds a fresh item each time InitComponent runs, so it is meant to run
            // once per page.
            m_role1 = m_Transform.Find("GameObject/palyerItem1").gameObject.AddComponent<StandardGameCorePlayerItem>();
            m_role2 = m_Transform.Find("GameObject/palyerItem2").gameObject.AddComponent<StandardGameCorePlayerItem>();
            m_role1.Instantiation(m_BelondPanel);
            m_role2.Instantiation(m_BelondPanel);
        }

        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(m_objBackBtn).OnClick = back;
        }


        private void back(GameObject obj)
        {
            Hide();
        }
        public void Show(GamePlayerData player)
        {
            Appear();
            if (player.IsQinglv)
            {
                var list = TSingleton<GameDataManager>.Instance.GamePlayers.FindAll(x => x.IsQinglv == true);
                // The lovers are searched among all players, living or dead; unless exactly two
                // are flagged, Show returns after Appear without updating the portraits or
                // switching the two children, so they keep their previous state.
                if (list.Count != 2)
                {
                    return;
                }
                m_role1.Init(list[0]);
                m_role1.Appear();
                m_role2.Init(list[1]);
                m_role2.Appear();
            }

            // For a non-lover only the text child is shown, and the portraits stay as they were
            // last set.
            isqinglv.CustomSetActive(player.IsQinglv);
            bushiqingnv.CustomSetActive(!player.IsQinglv);
        }
    }
}
