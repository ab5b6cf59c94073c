/*
 * Rebuilds the library list with one row per saved library player. Rows get deletePlayer for their
 * delete action and send clicks to selectPlayer.
 */
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public partial class PlayerLibraryPanel
    {
        /// <summary>
        /// A row per library player; the warning shows when the library is empty.
        /// </summary>
        private void UpdatePlayerItem()
        {
            playerItemCachePool.RecycleAllItem();
            var players = TSingleton<PlayerLibraryInfoManager>.Instance.PlayerLibraryRes.PlayerLibraryInfos;
            for (int i = 0; i < players.Count; i++)
            {
                PlayerLibraryItem item = playerItemCachePool.GetItem();
                item.Instantiation(this);
                item.Init(players[i], deletePlayer);
                UIEventTriggerListener.Get(item.gameObject).OnClick = selectPlayer;
            }
            // The count is read from the pool after the rebuild, so three players hide the warning
            // and zero players show it.
            m_objWaringFlag.CustomSetActive(playerItemCachePool.AllShowItemList.Count == 0);
        }
    }
}
