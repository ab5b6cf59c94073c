/*
 * Lets the player pick a saved mode configuration before a game and, in an edit state, add, change
 * or delete configurations. UpdateUI is the central refresh: it rebuilds the mode list, chooses
 * which entry is selected, refreshes the role display and then shows the button set for the
 * current state. The selected entry lives in m_curSelectMode and every button handler reads it.
 * When the list is empty it is null, and next, medify and delete answer with a message instead of
 * acting. Choosing next writes the selection into GameDataManager, and selectDefaultMode reads it
 * back to pick the default selection.
 */
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public partial class CustomSelectRolePanel : UIBasePanel
    {
        Text m_modeName;
        Text m_playerCount;
        Text m_title;
        GameObject m_objBackBtn;
        GameObject m_objEditBtn;
        GameObject m_objNextBtn;
        GameObject m_objAddBtn;
        GameObject m_objMedifyBtn;
        GameObject m_objDeleteBtn;
        GameObject m_objCancelBtn;
        GameObject m_roleItem;
        GameObject m_modeItem;
        GameObject m_objWarnFlag;
        /// <summary>
        /// Pools rows built from the role and mode template objects found in InitComponent; delete
        /// hands a mode row back to its pool.
        /// </summary>
        UIRecycleCachePool<ModeRoleItem> m_modeRoles;
        UIRecycleCachePool<ModeItem> m_modeItems;
        ScrollRect m_roleScroll;
        ScrollRect m_modeScroll;
        /// <summary>
        /// Null whenever the mode list is empty; otherwise the entry whose selection flag is shown.
        /// </summary>
        ModeItem m_curSelectMode;

        //界面状态
        public enum SelectRoleStatues
        {
            normal,
            edit,
        }
        /// <summary>
        /// Starts as normal, the enum's zero value, so the first setButton call shows the normal
        /// buttons.
        /// </summary>
        SelectRoleStatues m_curStatues;
        public override void InitComponent()
        {
            base.InitComponent();
            this.m_playerCount = m_Transform.Find("root/PlayerCount").GetComponent<Text>();
            this.m_title = m_Transform.Find("root/BackGround/frameo3/title").GetComponent<Text>();
            this.m_modeName = m_Transform.Find("root/modeName").GetComponent<Text>();
            this.m_objBackBtn = m_Transform.Find("root/back").gameObject;
            this.m_objEditBtn = m_Transform.Find("root/ButtonRoot/config").gameObject;
            this.m_objNextBtn = m_Transform.Find("root/ButtonRoot/next").gameObject;
            this.m_objAddBtn = m_Transform.Find("root/ButtonRoot/add").gameObject;
            this.m_objMedifyBtn = m_Transform.Find("root/ButtonRoot/modify").gameObject;
            this.m_objDeleteBtn = m_Transform.Find("root/ButtonRoot/sub").gameObject;
            this.m_objWarnFlag = m_Transform.Find("root/waring").gameObject;
            this.m_objCancelBtn = m_Transform.Find("root/ButtonRoot/cancel").gameObject;
            this.m_roleItem = m_Transform.Find("root/Scroll View/Viewport/Content/roleItem").gameObject;
            this.m_roleScroll = m_Transform.Find("root/Scroll View").GetComponent<ScrollRect>();
            m_modeRoles = new UIRecycleCachePool<ModeRoleItem>(m_roleItem);
            this.m_modeItem = m_Transform.Find("root/ModeScroll View/Viewport/Content/modeItem").gameObject;
            this.m_modeScroll = m_Transform.Find("root/ModeScroll View").GetComponent<ScrollRect>();
            m_modeItems = new UIRecycleCachePool<ModeItem>(m_modeItem);
            // Runs last because UpdateUI touches the texts, buttons and pools assigned above.
            UpdateUI();
        }
        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(this.m_objBackBtn).OnClick = back;
            UIEventTriggerListener.Get(this.m_objEditBtn).OnClick = edit;
            UIEventTriggerListener.Get(this.m_objNextBtn).OnClick = next;
            UIEventTriggerListener.Get(this.m_objAddBtn).OnClick = add;
            UIEventTriggerListener.Get(this.m_objMedifyBtn).OnClick = medify;
            UIEventTriggerListener.Get(this.m_objDeleteBtn).OnClick = delete;
            UIEventTriggerListener.Get(this.m_objCancelBtn).OnClick = cancel;
        }
        void delete(GameObject obj)
        {
            // The guards run in order: no selection first, then system default entries, which can
            // be neither deleted nor modified.
            if (m_curSelectMode == null)
            {
                UIPanelManager.Instance.ShowPanel<MessagePanel>(false, false).Show("当前没有可以删除的配置！", true);
                return;
            }
            if (m_curSelectMode.IsDefault)
            {
                UIPanelManager.Instance.ShowPanel<MessagePanel>(false, false).Show("不可以删除系统默认配置！", true);
                return;
            }
            // The row goes back to the pool before the config is removed; UpdateUI then rebuilds
            // the list and selectDefaultMode replaces the stale selection.
            m_modeItems.RecycleItem(m_curSelectMode);
            ModeConfigInfoManager.Instance.DeleteMode(m_curSelectMode.m_data);
            UpdateUI();
        }
        void cancel(GameObject obj)
        {
            // Leaves edit state without undoing anything already added, changed or deleted.
            m_curStatues = SelectRoleStatues.normal;
            setButton();
        }
        void medify(GameObject obj)
        {
            if (m_curSelectMode == null)
            {
                UIPanelManager.Instance.ShowPanel<MessagePanel>(false, false).Show("当前没有可以修改的配置！", true);
                return;
            }
            if (m_curSelectMode.IsDefault)
            {
                UIPanelManager.Instance.ShowPanel<MessagePanel>(false, false).Show("不可以修改系统默认配置！", true);
                return;
            }
            // The existing config is passed so the add panel edits it; add below passes null to
            // create a new one.
            UIPanelManager.Instance.ShowPanel<AddModeConfigPanel>(true, true).Init(m_curSelectMode.m_data);
        }
        void add(GameObject obj)
        {
            UIPanelManager.Instance.ShowPanel<AddModeConfigPanel>(true, true).Init(null);
        }
        void next(GameObject obj)
        {
            if (m_curSelectMode != null)
            {
                // Both the player count and the whole config are stored before moving on, so
                // SelectPlayerPanel and later code read them from GameDataManager.
                GameDataManager.Instance.PlayerCount = m_curSelectMode.m_data.PlayerCount;
                GameDataManager.Instance.ModeConfig = m_curSelectMode.m_data;
                UIPanelManager.Instance.ShowPanel<SelectPlayerPanel>(true, true).Show(false);
            }
            else
            {
                UIPanelManager.Instance.ShowPanel<MessagePanel>(false, false).Show("请选择一个配置。", true);
            }
        }
        void edit(GameObject obj)
        {
            // Only switches the state and the visible buttons; no data changes until add, modify
            // or delete is used.
            m_curStatues = SelectRoleStatues.edit;
            setButton();
        }
        void back(GameObject obj)
        {
            UIPanelManager.Instance.HidePanel();
        }
        public override void Appear()
        {
            base.Appear();
            // Rebuilding on every appearance lets changes made while the panel was out of view
            // show up.
            UpdateUI();
        }

        /// <summary>
        /// Re-selects the mode whose name matches the stored GameDataManager.ModeConfig, falling
        /// back to the first entry; e.g. with entries A, B, C and a stored config named B, B is
        /// selected, while a stored name matching none of them selects A.
        /// </summary>
        void selectDefaultMode()
        {
            if (m_modeItems.AllShowItemList.Count > 0)
            {
                if (GameDataManager.Instance.ModeConfig != null)
                {
                    m_curSelectMode = m_modeItems.AllShowItemList.Find(X => X.m_data.ModeName == GameDataManager.Instance.ModeConfig.ModeName);
                    if (m_curSelectMode == null)
                    {
                        m_curSelectMode = m_modeItems.AllShowItemList[0];
                    }
                }
                else
                {
                    m_curSelectMode = m_modeItems.AllShowItemList[0];
                }
                // A non-empty list hides the warning flag; an empty one shows it and clears both
                // texts.
                m_objWarnFlag.CustomSetActive(false);
                m_curSelectMode.Select(true);
                setModeName();
            }
            else
            {
                m_objWarnFlag.CustomSetActive(true);
                m_modeName.text = string.Empty;
                m_playerCount.text = string.Empty;
                m_curSelectMode = null;
            }
        }
        void setModeName()
        {
            this.m_modeName.text = string.Format("{0}", m_curSelectMode.m_data.ModeName);
            // The player count is shown after a fixed label prefix.
            this.m_playerCount.text = string.Format("人数：{0}", m_curSelectMode.m_data.PlayerCount);
        }
        void selectMode(GameObject obj)
        {
            ModeItem tempMode = obj.GetComponent<ModeItem>();
            // Clicking the entry already selected changes nothing; otherwise the old flag is
            // cleared before the new one is set, then the role list and labels follow.
            if (tempMode == this.m_curSelectMode) return;
            this.m_curSelectMode.Select(false);
            this.m_curSelectMode = tempMode;
            this.m_curSelectMode.Select(true);
            setConfig();
            setModeName();
        }
        public void UpdateUI()
        {
            setModeList();
            selectDefaultMode();
            setConfig();
            setButton();
        }
        void setButton()
        {
            // The two button groups are exact complements: normal shows back, edit and next, edit
            // shows add, modify, delete and cancel, and the title switches with them.
            bool isNormal = m_curStatues == SelectRoleStatues.normal;
            m_objBackBtn.CustomSetActive(isNormal);
            m_objEditBtn.CustomSetActive(isNormal);
            m_objNextBtn.CustomSetActive(isNormal);
            m_objAddBtn.CustomSetActive(!isNormal);
            m_objMedifyBtn.CustomSetActive(!isNormal);
            m_objDeleteBtn.CustomSetActive(!isNormal);
            m_objCancelBtn.CustomSetActive(!isNormal);
            if (isNormal)
            {
                this.m_title.text = "选择配置";
            }
            else
            {
                this.m_title.text = "修改配置";
            }
        }
    }
}
