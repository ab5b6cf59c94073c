using Assets.Scripts.GameFrame.GameData;
using UnityEngine;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public partial class CustomGamePanel
    {
        /// <summary>
        /// A tile per player in seat order; holding a tile reveals that player's card.
        /// </summary>
        private void UpdatePlayerItem()
        {
            playerItemCachePool.RecycleAllItem();
            var players = TSingleton<GameDataManager>.Instance.GamePlayers;
            for (var i = 0; i < players.Count; i++)
            {
                GameCorePlayerItem item = playerItemCachePool.GetItem();
                item.Instantiation(this);
                item.Init(players[i]);
                UIEventTriggerListener.Get(item.gameObject).OnPress = checkPlayerCard;
            }
        }
    }
}
