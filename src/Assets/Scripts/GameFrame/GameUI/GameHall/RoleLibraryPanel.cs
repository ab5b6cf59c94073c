/*
 * Shows the role card library: a card list filtered by four tab buttons, and a detail area for the
 * selected card. Each tab handler moves the highlight to that tab's select child, rebuilds
 * curRoleList from RoleCardInfoManager, and passes the list to setRole. Appear always routes
 * through the all tab. Picking a card marks it, plays a sound and fills the name, two descriptions
 * and icon from its data.
 */
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.GameUI.GameHall;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public partial class RoleLibraryPanel : UIBasePanel
    {
        public enum menuType
        {
            all,
            basetype,
            newmoon,newmoonextra,
        }
        RawImage m_roleIcon;
        Text m_roleName;
        Text m_roleDesc1;
        Text m_roleDesc2;

        GameObject m_roleItem;
        UIRecycleCachePool<SelectRoleLibraryItem> m_rolePool;
        /// <summary>
        /// Entry whose details are on screen; stays null until defaultSelect or selectRole sets it.
        /// </summary>
        SelectRoleLibraryItem m_curSelect;

        GameObject m_backBtn;

        ScrollRect m_scroll;

        /// <summary>
        /// One list is reused for every tab; each tab handler clears it and refills it before
        /// calling setRole.
        /// </summary>
        List<RoleCardInfo> curRoleList = new List<RoleCardInfo>();

        GameObject m_all;
        GameObject m_base;
        GameObject m_newmoon;
        GameObject m_newmoonextra;


        /// <summary>
        /// The select child of the active tab. It is null until the first tab pick, and it is what
        /// the early return in each tab handler compares against.
        /// </summary>
        GameObject m_selectMenu;


        public override void InitComponent()
        {
            base.InitComponent();
            m_roleIcon = this.m_Transform.Find("root/RoleInfo/icon").GetComponent<RawImage>();
            m_roleName = this.m_Transform.Find("root/RoleInfo/name/name").GetComponent<Text>();
            m_roleDesc1 = this.m_Transform.Find("root/RoleInfo/desc/name").GetComponent<Text>();
            m_roleDesc2 = this.m_Transform.Find("root/RoleInfo/desc1/name").GetComponent<Text>();
            m_roleItem = this.m_Transform.Find("root/Scroll View/Viewport/Content/palyerItem").gameObject;

            m_all= this.m_Transform.Find("root/ButtonRoot/all").gameObject;
            m_base = this.m_Transform.Find("root/ButtonRoot/base").gameObject;
            m_newmoon= this.m_Transform.Find("root/ButtonRoot/newmoon").gameObject;
            m_newmoonextra = this.m_Transform.Find("root/ButtonRoot/newmoonextra").gameObject;
            this.m_backBtn = this.m_Transform.Find("root/back").gameObject;

            m_rolePool = new UIRecycleCachePool<SelectRoleLibraryItem>(m_roleItem);

            m_scroll= this.m_Transform.Find("root/Scroll View").GetComponent<ScrollRect>();
        }

        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(m_backBtn).OnClick = this.back;
            UIEventTriggerListener.Get(m_all).OnClick = selectAll;
            UIEventTriggerListener.Get(m_base).OnClick = selectBase;
            UIEventTriggerListener.Get(m_newmoon).OnClick = selectNewmoon;
            UIEventTriggerListener.Get(m_newmoonextra).OnClick = selectNewMoonExtra;
        }

        void selectAll(GameObject obj)
        {
            // A tap on the tab that is already active returns here without rebuilding the list.
            if (obj.transform.Find("select").gameObject == m_selectMenu)
                return;

            if (m_selectMenu != null)
            {
                m_selectMenu.CustomSetActive(false);
            }

            m_selectMenu=  obj.transform.Find("select").gameObject;
            m_selectMenu.CustomSetActive(true);
            curRoleList.Clear();
            // The all tab copies every card without filtering.
            curRoleList.AddRange(TSingleton<RoleCardInfoManager>.Instance.RoleInfoData.AllRoleCard);
            setRole(curRoleList);
        }

        void selectBase(GameObject obj)
        {
            if (obj.transform.Find("select").gameObject == m_selectMenu)
                return;

            if (m_selectMenu != null)
            {
                m_selectMenu.CustomSetActive(false);
            }
            m_selectMenu = obj.transform.Find("select").gameObject;
            m_selectMenu.CustomSetActive(true);

            curRoleList.Clear();
            // Matches the stored CardVersion string against the enum name, so a card whose
            // CardVersion is "Standard" lands under this tab.
            curRoleList.AddRange(TSingleton<RoleCardInfoManager>.Instance.RoleInfoData.AllRoleCard.FindAll(x => x.CardVersion == RoleCardVersionType.Standard.ToString()));
            setRole(curRoleList);
        }

        void selectNewmoon(GameObject obj)
        {
            if (obj.transform.Find("select").gameObject == m_selectMenu)
                return;

            if (m_selectMenu != null)
            {
                m_selectMenu.CustomSetActive(false);
            }
            m_selectMenu = obj.transform.Find("select").gameObject;
            m_selectMenu.CustomSetActive(true);

            curRoleList.Clear();
            curRoleList.AddRange(TSingleton<RoleCardInfoManager>.Instance.RoleInfoData.AllRoleCard.FindAll(x => x.CardVersion == RoleCardVersionType.NewMoon_One.ToString()));
            setRole(curRoleList);
        }

        void selectNewMoonExtra(GameObject obj)
        {
            if (obj.transform.Find("select").gameObject == m_selectMenu)
                return;

            if (m_selectMenu != null)
            {
                m_selectMenu.CustomSetActive(false);
            }
            m_selectMenu = obj.transform.Find("select").gameObject;
            m_selectMenu.CustomSetActive(true);

            curRoleList.Clear();
            // Takes every card that is neither Standard nor NewMoon_One, so any other or unknown
            // version string ends up under this tab.
            curRoleList.AddRange(TSingleton<RoleCardInfoManager>.Instance.RoleInfoData.AllRoleCard.FindAll(x => 
                x.CardVersion != RoleCardVersionType.Standard.ToString()
                && x.CardVersion != RoleCardVersionType.NewMoon_One.ToString()));
            setRole(curRoleList);
        }

        public override void Appear()
        {
            base.Appear();

            // If the all tab was still active from the last visit, the early return in selectAll
            // skips the rebuild, and the list from that visit stays.
            selectAll(m_all);
        }

        /// <summary>
        /// A tap on the card that is already selected returns early with no sound; otherwise the
        /// old card is unmarked before the new one is marked.
        /// </summary>
        void selectRole(GameObject obj)
        {
            SelectRoleLibraryItem item = obj.GetComponent<SelectRoleLibraryItem>();

            if (item==m_curSelect)
            {
                return;
            }

            if (m_curSelect != null)
            {
                m_curSelect.Select(false);
            }
            m_curSelect = item;
            TSingleton<AudioManager>.Instance.PlaySound("back");
            m_curSelect.Select(true);
            setRoleInfo();
           
        }

        /// <summary>
        /// Picks the first shown entry; with an empty pool nothing changes and the detail area
        /// keeps its old text.
        /// </summary>
        void defaultSelect()
        {
            if (m_rolePool.AllShowItemList.Count > 0)
            {
                m_curSelect = m_rolePool.AllShowItemList[0];
                m_curSelect.Select(true);
                setRoleInfo();
            }
        }

        /// <summary>
        /// Fills the detail area from the selected entry's data; it does nothing while no entry is
        /// selected.
        /// </summary>
        private void setRoleInfo()
        {
            if (m_curSelect == null)
                return;
            m_roleName.text = m_curSelect.m_data.CardName;
            m_roleDesc1.text = m_curSelect.m_data.SimpleDesc;
            m_roleDesc2.text = m_curSelect.m_data.DetailDesc;
            m_roleIcon.texture = TSingleton<TextrueManager>.Instance.GetRoleIcon(m_curSelect.m_data.Icon, true);
        }

        void back(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }
     
    }
}
