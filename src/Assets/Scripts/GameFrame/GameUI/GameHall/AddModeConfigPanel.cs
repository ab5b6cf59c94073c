/*
 * Edits or creates a mode configuration. The player-count slider, a name field and a pool of
 * chosen role items make up the draft, and save checks it before a coroutine writes it into
 * ModeConfigInfoManager's list. Init either loads an existing ModeConfig, which is kept in m_data
 * so save replaces it in place, or resets to a blank draft. onRoleCountChange keeps the
 * chosen-role pool in step with the per-role counts of ModeAddRoleItem entries, and getRoleCount
 * sums that pool for the card-count checks. InitComponent must run before Init, because Init and
 * the handlers use the widgets and pools it looks up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public partial class AddModeConfigPanel : UIBasePanel
    {
        /// <summary>
        /// Config being edited, or null for a new mode. save uses it to skip the duplicate-name
        /// check, and saveInfo uses it to replace an entry instead of appending one.
        /// </summary>
        private ModeConfig m_data;
        private GameObject m_objCancelBtn;
        private GameObject m_objSaveBtn;
        private Slider m_playeCountSlider;
        private Text m_playerCount;
        private GameObject m_roleItem;
        private GameObject m_roleAddItem;
        private ScrollRect m_roleScroll;
        private ScrollRect m_roleAddScroll;
        /// <summary>
        /// Pool of roles chosen for this mode. Its AllShowItemList is what the count checks read
        /// and what saveInfo writes out.
        /// </summary>
        private UIRecycleCachePool<ModeRoleItem> m_modeRoles;
        private UIRecycleCachePool<ModeAddRoleItem> m_modeAddRoles;
        private InputField m_name;
        /// <summary>
        /// Integer copy of the slider value, read by the card-count checks and by saveInfo.
        /// </summary>
        private int playerCount;

        /// <summary>
        /// With a config, name and player count are loaded before role setup. Without one, the
        /// draft is cleared first. Both paths end in setAllRole.
        /// </summary>
        public void Init(ModeConfig config)
        {
            if (config != null)
            {
                m_data = config;
                setModeName();
                setRoleConfig();
                setAllRole();
            }
            else
            {
                resetUI();
                setAllRole();
            }
        }

        public override void InitComponent()
        {
            base.InitComponent();
            m_objCancelBtn = m_Transform.Find("root/ButtonRoot/cancel").gameObject;
            m_objSaveBtn = m_Transform.Find("root/ButtonRoot/save").gameObject;
            m_playeCountSlider = m_Transform.Find("root/Slider").GetComponent<Slider>();
            m_playerCount = m_Transform.Find("root/Slider/Text").GetComponent<Text>();
            m_roleItem = m_Transform.Find("root/Scroll View/Viewport/Content/roleItem").gameObject;
            m_roleScroll = m_Transform.Find("root/Scroll View").GetComponent<ScrollRect>();
            m_modeRoles = new UIRecycleCachePool<ModeRoleItem>(m_roleItem);
            m_roleAddItem = m_Transform.Find("root/RoleScroll View/Viewport/Content/roleItem").gameObject;
            m_roleAddScroll = m_Transform.Find("root/RoleScroll View").GetComponent<ScrollRect>();
            m_name = m_Transform.Find("root/InputField").GetComponent<InputField>();
            m_modeAddRoles = new UIRecycleCachePool<ModeAddRoleItem>(m_roleAddItem);
            // Hooked here so that every change of the slider value updates playerCount and its
            // label.
            m_playeCountSlider.onValueChanged.AddListener(updatePlayerCount);
        }

        private void updatePlayerCount(float arg0)
        {
            // Rounds up, so a slider value of 7.2 gives 8 players.
            playerCount = (int) UnityEngine.Mathf.Ceil(arg0);
            m_playerCount.text = playerCount.ToString();
        }

        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(m_objCancelBtn).OnClick = cancel;
            UIEventTriggerListener.Get(m_objSaveBtn).OnClick = save;
        }

        private void save(UnityEngine.GameObject obj)
        {
            if (string.IsNullOrEmpty(m_name.text)){
                TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>(false, false).Show("请输入模式名称！", true);
                return;
            }
            // A clashing name only blocks a new mode. When editing, m_data is set, so the name may
            // match an existing entry, including the one being edited.
            if (TSingleton<ModeConfigInfoManager>.Instance.ModeConfigResRes.ModeConfigs.Find(x=>x.ModeName == m_name.text) != null && m_data == null)
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>(false, false).Show( $"已经存在“{m_name.text}”", true);
                 return;
            }
            // With the RoleData.daozei role, the total must be exactly playerCount + 2. For
            // example, 8 players need 10 cards, and with 11 cards the message reports 11 - 2 - 8 =
            // 1 card too many.
            if (isContainThief())
            {
                if (getRoleCount() > playerCount + 2)
                {
                    TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>(false, false).Show( $"卡牌数量超过上限{getRoleCount() - 2 - playerCount}张！", true);
                    return;
                }
                if (getRoleCount() < playerCount + 2)
                {
                    TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>(false, false).Show( $"卡牌数量不足，缺{playerCount - getRoleCount() + 2}张！", true);
                    return;
                }
            }
            else
            {
                // Without that role, the total must equal playerCount. With 8 players and 6 cards,
                // the message reports 8 - 6 = 2 cards missing.
                if (getRoleCount() > playerCount)
                {
                    TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>(false, false).Show( $"卡牌数量超过上限{getRoleCount() - playerCount}张！", true);
                    return;
                }
                if (getRoleCount() < playerCount)
                {
                    TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>(false, false).Show( $"卡牌数量不足，缺{playerCount - getRoleCount()}张！", true);
                    return;
                }
            }
            // Run as a coroutine so that the refresh of CustomSelectRolePanel can wait for the end
            // of the frame.
            StartCoroutine(saveInfo());
        }

        private IEnumerator saveInfo()
        {
            ModeConfig config = new ModeConfig();
            config.ModeName = m_name.text;
            config.PlayerCount = playerCount;
            // Each shown role item becomes one ModeConfigRoleInfo with its rid and count, in pool
            // order.
            for (var i = 0; i < m_modeRoles.AllShowItemList.Count; i++)
            {
                ModeConfigRoleInfo roleInfo = new ModeConfigRoleInfo();
                roleInfo.Count = m_modeRoles.AllShowItemList[i].Count;
                roleInfo.roleRid = m_modeRoles.AllShowItemList[i].m_data.Rid;
                config.ModeInfos.Add(roleInfo);
            }
            if (m_data != null)
            {
                var count = TSingleton<ModeConfigInfoManager>.Instance.ModeConfigResRes.ModeConfigs.Count;
                // Matched by reference, so only the exact object passed to Init is found. If that
                // object is no longer in the list, index is -1 and the new config is neither
                // inserted nor appended.
                int index = TSingleton<ModeConfigInfoManager>.Instance.ModeConfigResRes.ModeConfigs.FindIndex(0,count,
                    x => x == m_data);
                if (index !=-1)
                {
                    TSingleton<ModeConfigInfoManager>.Instance.ModeConfigResRes.ModeConfigs.RemoveAt(index);
                    // Removing and then inserting at the same index keeps the mode at its place in
                    // the list.
                    TSingleton<ModeConfigInfoManager>.Instance.ModeConfigResRes.ModeConfigs.Insert(index,config); 
                }
            }
            else
            {
                TSingleton<ModeConfigInfoManager>.Instance.ModeConfigResRes.ModeConfigs.Add(config);
            }
           
            // Saved before the end-of-frame wait. After the wait, CustomSelectRolePanel is
            // refreshed and the top panel is hidden.
            TSingleton<ModeConfigInfoManager>.Instance.SaveInfo();
            yield return new UnityEngine.WaitForEndOfFrame();
            TSingleton<UIPanelManager>.Instance.GetPanel<CustomSelectRolePanel>().UpdateUI();
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }

        /// <summary>
        /// Total number of cards across all chosen roles, or 0 when the pool is empty.
        /// </summary>
        private int getRoleCount()
        {
            var count = 0;
            for (var i = 0; i < m_modeRoles.AllShowItemList.Count; i++)
            {
                count += m_modeRoles.AllShowItemList[i].Count;
            }
            return count;
        }

        private bool isContainThief()
        {
           // True when any chosen role item carries the RoleData.daozei rid.
           return m_modeRoles.AllShowItemList.Find(x=>x.m_data.Rid == RoleData.daozei) != null;
        }

        private void cancel(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }

        /// <summary>
        /// Copies one add-role item into the chosen pool. A count of 0 recycles the matching item,
        /// and a positive count updates it. An unmatched rid takes a fresh item from the pool.
        /// </summary>
        private void onRoleCountChange(ModeAddRoleItem item)
        {
            var old = m_modeRoles.AllShowItemList.Find(x => x.m_data.Rid == item.m_data.Rid);
            if (old != null)
            {
                if (item.Count == 0)
                {
                    m_modeRoles.RecycleItem(old);
                }
                else
                {
                    old.Init(item.m_data,item.Count);
                }
            }
            else
            {
                old = m_modeRoles.GetItem();
                // A fresh pool item is bound to the owning panel before Init fills it.
                old.Instantiation(m_BelondPanel);
                old.Init(item.m_data,item.Count);
            }
        }

        /// <summary>
        /// Clears the draft for a new mode. m_data is set to null, so save treats the result as a
        /// new entry and runs the duplicate-name check.
        /// </summary>
        private void resetUI()
        {
            m_playeCountSlider.value = 0;
            playerCount = 8;
            m_playerCount.text = "8";
            m_name.text = string.Empty;
            m_modeRoles.RecycleAllItem();
            m_data = null;
        }

        private void setModeName()
        {
            if (m_data == null){return;}
            m_playeCountSlider.value = m_data.PlayerCount;
            playerCount = m_data.PlayerCount;
            m_playerCount.text = m_data.PlayerCount.ToString();
            m_name.text = m_data.ModeName;
        }
    }
}
