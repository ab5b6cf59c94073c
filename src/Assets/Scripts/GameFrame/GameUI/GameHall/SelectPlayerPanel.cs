/*
 * Picks the players for the next game. Chosen players sit in one pooled list and the saved roster
 * in another, and a label shows the chosen count against GameDataManager.PlayerCount. m_status
 * switches the visible buttons between normal and adding modes, and openPlayerLibrary enters
 * adding mode and reveals the roster. next accepts only an exact count. It saves the chosen
 * players as the current roster list and as the game's PlayerConfig, allots roles, and opens the
 * standard or custom game panel, depending on the flag given to Show.
 */
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.InfoManager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public partial class SelectPlayerPanel : UIBasePanel
    {
        private Text m_playerCount;
        private GameObject m_objLastBtn;
        private GameObject m_objNextBtn;
        private GameObject m_objUpBtn;
        private GameObject m_objDownBtn;
        private GameObject m_okBtn;
        private GameObject m_objNewPlayerBtn;
        private Toggle m_lastMember;
        private GameObject m_PlayerItem;
        private GameObject m_PlayerLibraryItem;
        private GameObject m_objWarnFlag;
        private UIRecycleCachePool<GamePlayerItem> m_gamePlayers;
        private UIRecycleCachePool<GamePlayerLibraryItem> m_gamePlayerLibrarys;
        private ScrollRect m_gamePlayerScroll;
        private ScrollRect m_gamePlayerLibraryScroll;
        private List<GamePlayerItem> playerRecycleList = new List<GamePlayerItem>();
        private List<GamePlayerLibraryItem> playerLibraryRecycleList = new List<GamePlayerLibraryItem>();
        private ModeItem m_curSelectMode;
        private bool b_isStandard;
        /// <summary>
        /// Starts as normal, which shows the navigation and add/sub buttons and hides ok.
        /// </summary>
        private panelStatus m_status = panelStatus.normal;
        public SelectPlayerPanel()
        { }

        public override void InitComponent()
        {
            base.InitComponent();
            m_playerCount = m_Transform.Find("root/progress").GetComponent<Text>();
            m_objLastBtn = m_Transform.Find("root/last").gameObject;
            m_objNextBtn = m_Transform.Find("root/ButtonRoot/next").gameObject;
            m_objUpBtn = m_Transform.Find("root/ButtonRoot/add").gameObject;
            m_okBtn = m_Transform.Find("root/ButtonRoot/ok").gameObject;
            m_objDownBtn = m_Transform.Find("root/ButtonRoot/sub").gameObject;
            m_lastMember = m_Transform.Find("root/PlayerScroll View/Toggle").GetComponent<Toggle>();
            m_objNewPlayerBtn = m_Transform.Find("root/Scroll View/Viewport/Content/NewPlayer").gameObject;
            m_PlayerItem = m_Transform.Find("root/Scroll View/Viewport/Content/playerItem").gameObject;
            m_PlayerLibraryItem = m_Transform.Find("root/PlayerScroll View/Viewport/Content/playerItem").gameObject;
            m_objWarnFlag = m_Transform.Find("root/PlayerScroll View/Viewport/waring").gameObject;
            m_gamePlayerScroll = m_Transform.Find("root/Scroll View").GetComponent<ScrollRect>();
            m_gamePlayers = new UIRecycleCachePool<GamePlayerItem>(m_PlayerItem);
            m_gamePlayerLibraryScroll = m_Transform.Find("root/PlayerScroll View").GetComponent<ScrollRect>();
            // The prefab starts the roster hidden; add opens it.
            m_gamePlayerLibraryScroll.gameObject.CustomSetActive(false);
            m_gamePlayerLibrarys = new UIRecycleCachePool<GamePlayerLibraryItem>(m_PlayerLibraryItem);
            // Runs once at init so the roster, progress label and buttons match the starting state
            // before any Show.
            setUI();
        }
        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(m_objLastBtn).OnClick = last;
            UIEventTriggerListener.Get(m_objNextBtn).OnClick = next;
            // The handlers do not follow the field names: the ok button runs add, the add button
            // (m_objUpBtn) opens the roster, and the sub button runs delete.
            UIEventTriggerListener.Get(m_okBtn).OnClick = add;
            UIEventTriggerListener.Get(m_objUpBtn).OnClick = openPlayerLibrary;
            UIEventTriggerListener.Get(m_objDownBtn).OnClick = delete;
            UIEventTriggerListener.Get(m_objNewPlayerBtn).OnClick = newPlayer;
            m_lastMember.onValueChanged.AddListener(selectLastMember);
        }
        void setUI()
        {          
            setPlayerLibraryList();
            updateProgress();
            upDateButton();
        }
        void upDateButton()
        {
            // In addplayer mode only ok is visible. In every other mode next, last, add and sub
            // are visible and ok is hidden.
            m_objNextBtn.CustomSetActive(m_status != panelStatus.addplayer);
            m_objLastBtn.CustomSetActive(m_status != panelStatus.addplayer);
            m_okBtn.CustomSetActive(m_status == panelStatus.addplayer);
            m_objUpBtn.CustomSetActive(m_status != panelStatus.addplayer);
            m_objDownBtn.CustomSetActive(m_status != panelStatus.addplayer);
        }
        public void Show(bool isStandard = true)
        {
            b_isStandard = isStandard;
            // Setting isOn to false fires onValueChanged in Unity only if the toggle was on. In
            // that case selectLastMember plays the toggle sound and deselects every roster item.
            m_lastMember.isOn = false;
            // Empties the chosen-player list, so each Show starts a fresh selection at 0 chosen.
            m_gamePlayers.RecycleAllItem();          
            setPlayerLibraryList();
            updateProgress();          
        }
       
        void openPlayerLibrary(GameObject obj)
        {
            m_status = panelStatus.addplayer;           
            m_lastMember.isOn = false;
            m_gamePlayerLibraryScroll.gameObject.CustomSetActive(true);
            upDateButton();
        }       
        void next(GameObject obj)
        {
            // The chosen count must equal PlayerCount exactly. With PlayerCount 9, choosing 11
            // reports 2 too many and choosing 7 reports 2 missing. Both cases return before
            // anything is saved.
            if (m_gamePlayers.AllShowItemList.Count > TSingleton<GameDataManager>.Instance.PlayerCount)
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>().Show($"玩家数量多了{m_gamePlayers.AllShowItemList.Count - TSingleton<GameDataManager>.Instance.PlayerCount}位。", true);                                            
                return;
            }
            else if (m_gamePlayers.AllShowItemList.Count < TSingleton<GameDataManager>.Instance.PlayerCount)
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>().Show($"玩家数量缺{TSingleton<GameDataManager>.Instance.PlayerCount- m_gamePlayers.AllShowItemList.Count}位。", true);                
                return;
            }
            // Takes each shown item's data in display order.
            List<PlayerLibraryInfo> list = new List<PlayerLibraryInfo>();
    
            for (int i = 0; i < m_gamePlayers.AllShowItemList.Count; i++)
            {               
                    list.Add(m_gamePlayers.AllShowItemList[i].m_data);

            }
            // The saved roster list is cleared and refilled, then persisted. PlayerConfig gets the
            // same players, and only after that is GameLogic.AllotRole called.
            TSingleton<PlayerLibraryInfoManager>.Instance.CurPlayerLibraryRes.PlayerLibraryInfos.Clear();
            TSingleton<PlayerLibraryInfoManager>.Instance.CurPlayerLibraryRes.PlayerLibraryInfos.AddRange(list);
            TSingleton<PlayerLibraryInfoManager>.Instance.SaveCurPlayerInfo();
            TSingleton<GameDataManager>.Instance.PlayerConfig.Clear();
            TSingleton<GameDataManager>.Instance.PlayerConfig.AddRange(list);
            GameLogic.AllotRole();            
            // b_isStandard comes from the last Show call and defaults to true.
            if (b_isStandard)
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<StandardGamePanel>().Show();
            }
            else
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<CustomGamePanel>().Show();
            }
        }
        void last(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }
        /// <summary>
        /// When on, marks each roster item whose Name appears in the saved current player list, so
        /// the previous lineup is highlighted again. When off, unmarks all items. Only the item's
        /// select flag changes here.
        /// </summary>
        void selectLastMember(bool isOn)
        {
            TSingleton<AudioManager>.Instance.PlaySound("toggle");
            if (isOn)
            {
                for (int i = 0; i < m_gamePlayerLibrarys.AllShowItemList.Count; i++)
                {
                    // Matches by Name with a linear Find for each roster item. Every roster item
                    // whose name matches is marked, so duplicate names are all marked.
                    var hasLastInfo = TSingleton<PlayerLibraryInfoManager>.Instance.CurPlayerLibraryRes.PlayerLibraryInfos.Find(x => x.Name == m_gamePlayerLibrarys.AllShowItemList[i].m_data.Name);
                    if (hasLastInfo != null)
                    {
                        m_gamePlayerLibrarys.AllShowItemList[i].Select(true);
                    }
                    
                }
            }
            else
            {
                for (int i = 0; i < m_gamePlayerLibrarys.AllShowItemList.Count; i++)
                {
                    m_gamePlayerLibrarys.AllShowItemList[i].Select(false);
                }
            }
        }
        void newPlayer(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.ShowPanel<AddPlayerBox>().Show(true);
        }
        
        void updateProgress()
        {
            // With 7 chosen and PlayerCount 9 the label reads "(7/9)".
            m_playerCount.text = $"({m_gamePlayers.AllShowItemList.Count}/{TSingleton<GameDataManager>.Instance.PlayerCount})";
        }  
        enum panelStatus
        {
            remove,
            addplayer,
            normal
        }
    }
}
