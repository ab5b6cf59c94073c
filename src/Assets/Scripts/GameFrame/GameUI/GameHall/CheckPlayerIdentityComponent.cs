/*
 * Shows one player's role card as an overlay, with the icon and name taken from a RoleCardInfo.
 * When the card is RoleData.daozei and isStand is false, two extra items offer the first two
 * entries of GameDataManager.RemainRoleCards. selectRole keeps a single highlighted choice, and
 * back writes that choice into the RoleInfo of the player holding the daozei role before hiding.
 * Show must run before back, because back reads curShowRole and b_isStand, which Show sets.
 */
using Assets.Scripts.GameFrame.GameData;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class CheckPlayerIdentityComponent : UIBaseComponent
    {
        private GameObject m_objBackBtn;

        private RawImage m_roleIcon;

        private Text m_roleName;

        private SelectRoleLibraryItem m_role1;

        private SelectRoleLibraryItem m_role2;

        /// <summary>
        /// Currently highlighted choice. It is set back to null every time the card is closed.
        /// </summary>
        private SelectRoleLibraryItem m_curSelect;

        /// <summary>
        /// When true, no choice is offered and back leaves every player's role unchanged.
        /// </summary>
        private bool b_isStand;

        private RoleCardInfo curShowRole;

        public override void InitComponent()
        {
            base.InitComponent();
            // The prefab starts this page hidden.
            gameObject.CustomSetActive(false);
            m_objBackBtn = m_Transform.Find("mask").gameObject;
            m_roleIcon = m_Transform.Find("icon").GetComponent<RawImage>();
            m_roleName = m_Transform.Find("Name").GetComponent<Text>();
            m_role1 = m_Transform.Find("palyerItem1").gameObject.AddComponent<SelectRoleLibraryItem>();
            m_role2 = m_Transform.Find("palyerItem2").gameObject.AddComponent<SelectRoleLibraryItem>();
            m_role1.Instantiation(m_BelondPanel);
            m_role2.Instantiation(m_BelondPanel);
        }

        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(m_role1.gameObject).OnClick =selectRole;
            UIEventTriggerListener.Get(m_role2.gameObject).OnClick = selectRole;
            UIEventTriggerListener.Get(m_objBackBtn).OnClick = back;
        }

        private void back(GameObject obj)
        {

            // Roles are only reassigned when a daozei card was shown in choice mode. If nothing
            // was picked, m_role1 is taken by default.
            if (!b_isStand && curShowRole.Rid == RoleData.daozei)
            {
                if (m_curSelect == null)
                {
                    m_curSelect = m_role1;
                    // The player is found by the daozei rid. After the assignment, that player's
                    // RoleInfo is the chosen card instead.
                    var player = TSingleton<GameDataManager>.Instance.GamePlayers.Find(x => x.RoleInfo.Rid == RoleData.daozei);
                    if (player != null)
                    {
                        player.RoleInfo = m_curSelect.m_data;
                    }
                }
                else
                {
                    var player = TSingleton<GameDataManager>.Instance.GamePlayers.Find(x => x.RoleInfo.Rid == RoleData.daozei);
                    if (player != null)
                    {
                        player.RoleInfo =  m_curSelect.m_data;
                    }
                }
            }   
            m_curSelect = null;
            Hide();
        }

        public void Show(RoleCardInfo role,bool isStand = false)
        {
            Appear();
            b_isStand = isStand;
            curShowRole = role;
            if (role.Rid == RoleData.daozei && !isStand)
            {
                // Reads indexes 0 and 1, so RemainRoleCards needs at least two entries here.
                m_role1.Init(TSingleton<GameDataManager>.Instance.RemainRoleCards[0]);
                m_role1.Appear();
                m_role2.Init(TSingleton<GameDataManager>.Instance.RemainRoleCards[1]);
                m_role2.Appear();
            }else
            {
                m_role1.Hide();
                m_role2.Hide();

            }
          
            setUI(role);
        }

        private void setUI(RoleCardInfo role)
        {
            m_roleIcon.texture = TSingleton<TextrueManager>.Instance.GetRoleIcon(role.Icon, true);
            m_roleName.text = role.CardName;
        }

        private void selectRole(GameObject obj)
        {
            SelectRoleLibraryItem item = obj.GetComponent<SelectRoleLibraryItem>();
            // Clicking the item that is already selected does nothing. Otherwise the old choice is
            // unhighlighted before the new one is highlighted.
            if (item == m_curSelect){return;}
            if (m_curSelect != null)
            {m_curSelect.Select(false);}
            m_curSelect = item;
            m_curSelect.Select(true);
        }
    }
}
