/*
 * Runs the in-game screen of a custom game through GameDataManager.CurGameSetp. Show and resetGame
 * enter the CheckIdentity step with only the start button visible, and start moves to GameStart
 * once no player item is left in the pool. In the check step, Update times a press through
 * b_isPress, curTime and m_curPressItem. Holding an item for allTime seconds opens
 * CheckPlayerIdentityComponent for that player and recycles the item. The end button opens a
 * message with three choices, whose labels in buttonList pair by index with the callbacks in
 * actionList.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.GameFrame.GameData;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    /// <summary>
    /// 自定义游戏界面
    /// </summary>
    public partial class CustomGamePanel : UIBasePanel
    {
        private GameObject m_objStartBtn;
        private GameObject m_objCheckBtn;
        private GameObject m_objProgressBtn;
        private GameObject m_objGameEndBtn;
        private GameObject m_objSettingBtn;
        private GameObject m_objGamerule;
        private GameObject m_objGameruleBack;
        private GameCorePlayerItem m_gameCorePlayerItem;
        private CheckPlayerIdentityComponent m_showIdentityConponent;
        private UIRecycleCachePool<GameCorePlayerItem> playerItemCachePool;
        private Text m_title;
        private ScrollRect m_scroll;
        /// <summary>
        /// Seconds the current press has been held. It is reset to 0 on release and after a card is
        /// shown.
        /// </summary>
        private float curTime;
        /// <summary>
        /// Hold time, in seconds, needed to reveal a card.
        /// </summary>
        private float allTime;
        private bool b_isPress;
        /// <summary>
        /// Item under the current press, or null when nothing is held.
        /// </summary>
        private GameCorePlayerItem m_curPressItem;
        private List<string> buttonList;
        private List<System.Action> actionList;

        public CustomGamePanel()
        {
            allTime = 1f;
            // Each label pairs by index with the callback added to actionList in InitComponent, so
            // both lists must keep the same order.
            buttonList = new List<string>(){"继续游戏","重新开局","返回大厅"};
            actionList = new List<Action>();
        }

        public override void InitComponent()
        {
            base.InitComponent();
            m_objStartBtn = m_Transform.Find("root/ButtonRoot/start").gameObject;
            m_objCheckBtn = m_Transform.Find("root/ButtonRoot/check").gameObject;
            m_objProgressBtn = m_Transform.Find("root/ButtonRoot/progress").gameObject;
            m_objGameEndBtn = m_Transform.Find("root/ButtonRoot/endGame").gameObject;
            m_objGamerule = m_Transform.Find("root/Gamerule").gameObject;
            m_objGameruleBack = m_Transform.Find("root/Gamerule/back").gameObject;
            m_title = m_Transform.Find("root/title").GetComponent<Text>();
            m_showIdentityConponent = m_Transform.Find("root/PlayerShow").gameObject.AddComponent<CheckPlayerIdentityComponent>();
            if (m_showIdentityConponent!= null)
            {
                m_showIdentityConponent.Instantiation(this);
            }

            m_scroll = m_Transform.Find("root/Scroll View").GetComponent<ScrollRect>();
            GameObject itemObj = m_Transform.Find("root/Scroll View/Viewport/Content/palyerItem").gameObject;
            playerItemCachePool = new UIRecycleCachePool<GameCorePlayerItem>(itemObj);
            // Added in the same order as buttonList: backGame, resetGame, backHall.
            actionList.Add(backGame);
            actionList.Add(resetGame);
            actionList.Add(backHall);
            // The prefab starts the identity card and the rules hidden.
            m_showIdentityConponent.gameObject.CustomSetActive(false);
            m_objGamerule.CustomSetActive(false);
        }

        public void Show()
        {
            ChangeToGame(true);
            TSingleton<GameDataManager>.Instance.CurGameSetp = GameStatues.CheckIdentity;
            m_title.text = "长按1秒查看身份";
            UpdatePlayerItem();
        }

        public void Update()
        {
            // Time only counts while a press is active and the game is still in the CheckIdentity
            // step.
            if (b_isPress && TSingleton<GameDataManager>.Instance.CurGameSetp == GameStatues.CheckIdentity)
            {
                // Progress ratio for the item's timer. With allTime at 1 and 0.5 s held, it shows
                // 0.5.
                m_curPressItem.ShowTimer(curTime/allTime);
                if (curTime >= allTime)
                {
                    if (m_curPressItem != null)
                    {
                        ShowPlayerCard();
                        // Recycling takes the item out of the shown pool, and start refuses to
                        // begin while any item is still there.
                        playerItemCachePool.RecycleItem(m_curPressItem);
                        m_curPressItem = null;
                        b_isPress = false;
                        curTime = 0;
                    }
                }
                else
                {
                    // Counts up by frame time. The reveal happens on the first frame after curTime
                    // reaches allTime.
                    curTime += Time.deltaTime;
                }
            }
        }

        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(m_objStartBtn).OnClick = start;
            UIEventTriggerListener.Get(m_objCheckBtn).OnPress = checkAllPlayerCard;
            UIEventTriggerListener.Get(m_objProgressBtn).OnClick = lookProgress;
            UIEventTriggerListener.Get(m_objGameEndBtn).OnClick = gameEnd;
            UIEventTriggerListener.Get(m_objGameruleBack).OnClick = hideRule;
        }

        private void hideRule(GameObject obj)
        {
            m_objGamerule.CustomSetActive(false);
        }

        private void checkPlayerCard(bool isPress, GameObject obj)
        {
            
                // A press records the held item. A release clears the timer and its display, so a
                // short hold never reveals the card.
                if (isPress)
                {
                    m_curPressItem = obj.GetComponent<GameCorePlayerItem>();
                }
                else
                {
                    curTime = 0;
                    m_curPressItem.ShowTimer(0);
                    m_curPressItem = null;
                }

                b_isPress = isPress;
               
        }

        private void ShowPlayerCard()
        {
            TSingleton<AudioManager>.Instance.PlaySound("showPlayer");
            if (m_curPressItem != null)
            {
                // Shown without isStand, so a daozei card offers its two-card choice.
                m_showIdentityConponent.Show(m_curPressItem.m_data.RoleInfo);
            }
        }

        private void gameEnd(GameObject obj)
        {
            // Each button of the message runs the action at the same index in actionList.
            TSingleton<UIPanelManager>.Instance.ShowPanel<MessageOkPanel>(false, false).Show("返回大厅后，游戏配置将不在保存，如果玩家不变，可以选择重新开始！",buttonList,actionList);
        }

        private void backGame()
        {
            // Closes the message panel and returns to the game as it was.
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }

        private void resetGame()
        {
            ChangeToGame(true);
            // Game data is reset before the step is set back to CheckIdentity and the player items
            // are rebuilt. The final HidePanel then closes the message.
            GameLogic.ResetGameData();
            TSingleton<GameDataManager>.Instance.CurGameSetp = GameStatues.CheckIdentity;
            m_title.text = "长按1秒查看身份";
            UpdatePlayerItem();
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }

        private void backHall()
        {
            // The message closes first and the game data is cleared. Then this panel hides, the
            // step becomes GameHall and the hall panel opens.
            TSingleton<UIPanelManager>.Instance.HidePanel();
            GameLogic.ClearGameData();
            Hide();
            TSingleton<GameDataManager>.Instance.CurGameSetp = GameStatues.GameHall;
            TSingleton<UIPanelManager>.Instance.ShowPanel<GameHallPanel>(true, true);
        }

        private void start(GameObject obj)
        {
            // Any item still shown belongs to a player who has not held it long enough. Their
            // names are listed in brackets and the start is refused.
            if (playerItemCachePool.AllShowItemList.Count > 0)
            {
                StringBuilder str = new StringBuilder();
                for (var i = 0; i < playerItemCachePool.AllShowItemList.Count; i++)
                {
                    str.Append($"[{playerItemCachePool.AllShowItemList[i].m_data.PlayerInfo.Name}]");

                }
                TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>(false, false).Show($"玩家{str}未查看身份！", true);
                return;
            }
            ChangeToGame(false);
            TSingleton<GameDataManager>.Instance.CurGameSetp = GameStatues.GameStart;
            UpdatePlayerItem();
            m_title.text = "请法官主持游戏";

        }

        /// <summary>
        /// Every role is shown while the check button is held and hidden again on release.
        /// </summary>
        private void checkAllPlayerCard(bool isPress, GameObject o)
        {
            for (var i = 0; i < playerItemCachePool.AllShowItemList.Count; i++)
            {
                playerItemCachePool.AllShowItemList[i].ShowRole(isPress);
            }
        }

        private void lookProgress(GameObject obj)
        {
            m_objGamerule.CustomSetActive(true);
        }

        /// <summary>
        /// true shows only the start button. false hides it and shows the check, end and progress
        /// buttons.
        /// </summary>
        private void ChangeToGame(bool isInit)
        {
            m_objStartBtn.CustomSetActive(isInit);
            m_objCheckBtn.CustomSetActive(!isInit);
            m_objGameEndBtn.CustomSetActive(!isInit);
            m_objProgressBtn.CustomSetActive(!isInit);
        }
    }
}
