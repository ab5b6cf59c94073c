/*
 * Lets the player pick a table size for a standard game: the slider value selects the matching
 * ModeConfig and fills a pooled list with its roles and counts. Next stores the count and config
 * in GameDataManager. It then either opens SelectPlayerPanel to choose players, or, when the
 * custom toggle is off, fills the table from the default player library, allots roles and opens
 * StandardGamePanel straight away.
 */
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.InfoManager;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class StandardSelectRolePanel : UIBasePanel
    {
        private Slider m_playerCountSlider;

        private Text m_playerCountText;

        private GameObject m_roleItem;

        private UIRecycleCachePool<ModeRoleItem> m_roleItemPool;

        private GameObject m_objNextBtn;

        private GameObject m_objBackBtn;

        /// <summary>
        /// Set only by setRoleList, to the standard config whose PlayerCount matches the slider.
        /// </summary>
        private ModeConfig m_curModeConfig;

        /// <summary>
        /// On by default; when on, Next leads to SelectPlayerPanel instead of using the default
        /// players.
        /// </summary>
        private Toggle custom;

        public StandardSelectRolePanel()
        {
        }

        public override void InitComponent()
        {
            base.InitComponent();
            this.m_playerCountSlider = this.m_Transform.Find("root/Slider").GetComponent<Slider>();
            this.m_playerCountText = this.m_Transform.Find("root/PlayerCount").GetComponent<Text>();
            this.m_roleItem = this.m_Transform.Find("root/Scroll View/Viewport/Content/roleItem").gameObject;
            this.m_roleItemPool = new UIRecycleCachePool<ModeRoleItem>(this.m_roleItem);
            this.m_playerCountSlider.onValueChanged.AddListener(this.playerCountChange);
            this.m_objNextBtn = this.m_Transform.Find("root/ButtonRoot/next").gameObject;
            this.custom = this.m_Transform.Find("root/system/custom").GetComponent<Toggle>();
            UIEventTriggerListener.Get(this.m_objNextBtn).OnClick = this.next;
            this.m_objBackBtn = this.m_Transform.Find("root/back").gameObject;
            UIEventTriggerListener.Get(this.m_objBackBtn).OnClick = this.back;
            // Set after the listener is added, so the change fires playerCountChange and builds
            // the list for 8 players. Unity raises onValueChanged only when the value actually
            // changes, so a slider already at 8 would leave the list empty and no config chosen.
            this.m_playerCountSlider.value = 8f;
            this.custom.isOn = true;
        }

        private void back(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }

        private void next(GameObject obj)
        {
            if (this.m_curModeConfig == null)
            {
                return;
            }
        
            TSingleton<GameDataManager>.Instance.PlayerCount = this.m_curModeConfig.PlayerCount;
            TSingleton<GameDataManager>.Instance.ModeConfig = this.m_curModeConfig;
            if (!custom.isOn)
            {
                List<PlayerLibraryInfo> players = new List<PlayerLibraryInfo>();
                // Takes the first PlayerCount entries of the default library in order; that
                // library must hold at least that many entries, or the indexer throws
                // ArgumentOutOfRangeException.
                for (int i = 0; i < this.m_curModeConfig.PlayerCount; i++)
                {
                    players.Add(TSingleton<PlayerLibraryInfoManager>.Instance.DefaultPlayerLibraryRes.PlayerLibraryInfos[i]);
                }
                // Clearing first replaces any players left from an earlier game instead of
                // appending to them. AllotRole runs only after the count, config and players are
                // stored.
                TSingleton<GameDataManager>.Instance.PlayerConfig.Clear();
                TSingleton<GameDataManager>.Instance.PlayerConfig.AddRange(players);
                GameLogic.AllotRole();
                TSingleton<UIPanelManager>.Instance.ShowPanel<StandardGamePanel>(true, true).Show();
            }
            else
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<SelectPlayerPanel>(true, true).Show(true);
            }
        }

        private void quick(GameObject obj)
        {
            if (this.m_curModeConfig == null)
            {
                return;
            }
        }

        private void playerCountChange(float arg0)
        {
            // CeilToInt rounds any fraction up: 8.2 becomes 9, while whole values such as 8.0 stay
            // 8.
            int count = Mathf.CeilToInt(arg0);
            this.m_playerCountText.text = count.ToString();
            this.setRoleList(count);
        }

        private void setRoleList(int playerCount)
        {
            // Items are recycled before the lookup, so a count with no config leaves an empty list
            // and no config, and Next does nothing.
            this.m_roleItemPool.RecycleAllItem();
            ModeConfig config = TSingleton<ModeConfigInfoManager>.Instance.StandardModeConfigRes.ModeConfigs.Find(x => x.PlayerCount == playerCount);
            if (config == null)
            {
                this.m_curModeConfig = null;
                return;
            }
            this.m_curModeConfig = config;
            for (int i = 0; i < config.ModeInfos.Count; i++)
            {
                // GetItem may return null, and that row is then skipped; otherwise each row gets
                // the role card whose Rid matches the entry, plus how many of that role the mode
                // uses.
                ModeRoleItem item = this.m_roleItemPool.GetItem();
                if (item != null)
                {
                    item.Instantiation(this.m_BelondPanel);
                    RoleCardInfo info = TSingleton<RoleCardInfoManager>.Instance.RoleInfoData.AllRoleCard.Find(x => x.Rid == config.ModeInfos[i].roleRid);
                    item.Init(info, config.ModeInfos[i].Count);
                }
            }
        }
    }
}
