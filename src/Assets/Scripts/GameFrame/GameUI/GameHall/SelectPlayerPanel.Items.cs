using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public partial class SelectPlayerPanel
    {
        /// <summary>
        /// Roster rows for the library players not yet chosen (matched by name); the warning
        /// shows when no one is left to pick.
        /// </summary>
        void setPlayerLibraryList()
        {
            m_gamePlayerLibrarys.RecycleAllItem();
            var players = TSingleton<PlayerLibraryInfoManager>.Instance.PlayerLibraryRes.PlayerLibraryInfos;
            for (int i = 0; i < players.Count; i++)
            {
                if (isChosen(players[i]))
                {
                    continue;
                }
                GamePlayerLibraryItem item = m_gamePlayerLibrarys.GetItem();
                item.Instantiation(this);
                item.Init(players[i]);
            }
            m_objWarnFlag.CustomSetActive(m_gamePlayerLibrarys.AllShowItemList.Count == 0);
        }

        /// <summary>
        /// Ok of the roster: the ticked rows move to the game list in roster order, then the
        /// roster closes.
        /// </summary>
        void add(GameObject obj)
        {
            playerLibraryRecycleList.Clear();
            for (int i = 0; i < m_gamePlayerLibrarys.AllShowItemList.Count; i++)
            {
                if (m_gamePlayerLibrarys.AllShowItemList[i].b_IsSelect)
                {
                    playerLibraryRecycleList.Add(m_gamePlayerLibrarys.AllShowItemList[i]);
                }
            }
            // AddPlayer recycles the roster row too, so the rows are collected first.
            for (int i = 0; i < playerLibraryRecycleList.Count; i++)
            {
                AddPlayer(playerLibraryRecycleList[i].m_data);
            }
            playerLibraryRecycleList.Clear();
            m_objWarnFlag.CustomSetActive(m_gamePlayerLibrarys.AllShowItemList.Count == 0);
            m_status = panelStatus.normal;
            m_gamePlayerLibraryScroll.gameObject.CustomSetActive(false);
            upDateButton();
        }

        /// <summary>
        /// Removes the ticked chosen players; the roster is rebuilt so they can be picked again.
        /// </summary>
        void delete(GameObject obj)
        {
            playerRecycleList.Clear();
            for (int i = 0; i < m_gamePlayers.AllShowItemList.Count; i++)
            {
                if (m_gamePlayers.AllShowItemList[i].b_IsSelect)
                {
                    playerRecycleList.Add(m_gamePlayers.AllShowItemList[i]);
                }
            }
            for (int i = 0; i < playerRecycleList.Count; i++)
            {
                m_gamePlayers.RecycleItem(playerRecycleList[i]);
            }
            playerRecycleList.Clear();
            setPlayerLibraryList();
            updateProgress();
        }

        /// <summary>
        /// Adds one player to the end of the game list (AddPlayerBox calls it for a new player).
        /// </summary>
        public void AddPlayer(PlayerLibraryInfo info)
        {
            GamePlayerItem item = m_gamePlayers.GetItem();
            item.Instantiation(this);
            item.Init(info);
            // A chosen player leaves the roster.
            var row = m_gamePlayerLibrarys.AllShowItemList.Find(x => x.m_data.Name == info.Name);
            if (row != null)
            {
                m_gamePlayerLibrarys.RecycleItem(row);
            }
            updateProgress();
        }

        bool isChosen(PlayerLibraryInfo info)
        {
            return m_gamePlayers.AllShowItemList.Find(x => x.m_data.Name == info.Name) != null;
        }
    }
}
