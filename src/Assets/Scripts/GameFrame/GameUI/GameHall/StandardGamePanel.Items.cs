/*
 * Builds one tile per living player for the standard game, wiring press to checkPlayerCard and
 * click to selectPlayerCard.
 */
using Assets.Scripts.GameFrame.GameData;
using UnityEngine;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public partial class StandardGamePanel
    {
        /// <summary>
        /// A tile per living player: hold reveals (identity and lover steps), click picks.
        /// </summary>
        private void initPlayerItem()
        {
            playerItemCachePool.RecycleAllItem();
            // LiveGamePlayers is used, so dead players get no tile.
            var players = GameDataManager.Instance.LiveGamePlayers;
            for (int i = 0; i < players.Count; i++)
            {
                StandardGameCorePlayerItem item = playerItemCachePool.GetItem();
                item.Instantiation(this);
                item.Init(players[i]);
                UIEventTriggerListener.Get(item.gameObject).OnPress = checkPlayerCard;
                // Both handlers are on the same listener, so one touch fires the press handler on
                // down and up, then the click handler.
                UIEventTriggerListener.Get(item.gameObject).OnClick = selectPlayerCard;
            }
        }
    }
}
