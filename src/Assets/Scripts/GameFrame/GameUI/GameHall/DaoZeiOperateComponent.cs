/*
 * Lets the player who holds the daozei role swap it for one of two leftover role cards. Show
 * stores a callback and calls Appear, which clears any previous pick and loads the first two
 * entries of GameDataManager.RemainRoleCards into the two card items. Clicking a card marks it and
 * unmarks the other. The ok button then gives the chosen card to the game player whose role id is
 * daozei, hides the page and runs the callback.
 */
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.InfoManager;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class DaoZeiOperateComponent : UIBaseComponent
    {
        GameObject m_objOkBtn;
        /// <summary>
        /// Null until a card is clicked; while it is null the ok button does nothing.
        /// </summary>
        DaoZeiSelectRoleItem m_curSelect;
        Action m_callBack;

        DaoZeiSelectRoleItem m_role1;
        DaoZeiSelectRoleItem m_role2;
        public override void InitComponent()
        {
            base.InitComponent();
            // The prefab starts this page hidden.
            gameObject.CustomSetActive(false);
            this.m_objOkBtn = m_Transform.Find("ok").gameObject;
            this.m_role1 = m_Transform.Find("palyerItem1").gameObject.AddComponent<DaoZeiSelectRoleItem>();
            this.m_role1.Instantiation(m_BelondPanel);
            this.m_role2 = m_Transform.Find("palyerItem2").gameObject.AddComponent<DaoZeiSelectRoleItem>();
            this.m_role2.Instantiation(m_BelondPanel);
          
            UIEventTriggerListener.Get(this.m_objOkBtn).OnClick = selectRole;
            UIEventTriggerListener.Get(this.m_role1.gameObject).OnClick = selectRole1;
            UIEventTriggerListener.Get(this.m_role2.gameObject).OnClick = selectRole2;
        }
        public override void Hide()
        {
            base.Hide();
        }
        public void Show(Action callBack)
        {
            m_callBack = callBack;
            Appear();
        }
        public override void Appear()
        {
            base.Appear();
            resetUI();
            setRole();
        }
        void setRole()
        {
             // RemainRoleCards must hold at least two cards, index 0 going to the first item and
             // index 1 to the second.
             m_role1.Init(GameDataManager.Instance.RemainRoleCards[0]);
            m_role2.Init(GameDataManager.Instance.RemainRoleCards[1]);
        }
        void selectRole2(GameObject obj)
        {
            m_role2.Select(true);
            m_role1.Select(false);
            m_curSelect = m_role2;
        }

        void selectRole1(GameObject obj)
        {
            m_role2.Select(false);
            m_role1.Select(true);
            m_curSelect= m_role1;
        }

         void selectRole(GameObject obj)
        {
             if(m_curSelect != null)
             {
                 // If no player has the daozei role, the page stays open and the callback is not
                 // run.
                 var player = GameDataManager.Instance.GamePlayers.Find(x => x.RoleInfo.Rid == RoleData.daozei);
                 if (player != null)
                 {
                     player.RoleInfo = m_curSelect.m_data;
                     Hide();
                     if (m_callBack != null)
                     {
                         m_callBack();
                     }
                 }
             }
        }
        void resetUI()
        {
            m_curSelect = null;
            m_role2.Select(false);
            m_role1.Select(false);
        }
    }
}
