/*
 * Game rules that read and change the GameDataManager singleton. ResetGameData resets the per-game
 * flags, calls AllotRole to deal role cards from the mode config, and moves to the CheckIdentity
 * step; ClearGameData sends everything back to the hall. During play, NightDeadPlayer works out
 * who dies from the night marks, ClearNightStatus wipes those marks from the living, and GameIsEnd
 * checks the win conditions in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameFrame.GameData;
using UnityEngine.UI;
using UnityEngine;
using Assets.Scripts.GameFrame.GameUI.GameHall;

public class GameLogic 
{

    //分配玩家身份
    public static void AllotRole()
    {
        var config = TSingleton<GameDataManager>.Instance.ModeConfig;

        TSingleton<GameDataManager>.Instance.GamePlayers.Clear();

        var listRoleCardInfo = new List<RoleCardInfo>();

        // Builds the deck: each ModeInfos entry adds Count copies of the card whose Rid equals its
        // roleRid, so entries (langren, 2) and (another role, 1) give three cards.
        for (int i = 0; i < config.ModeInfos.Count; i++)
        {
            for (int kk = 0; kk < config.ModeInfos[i].Count; kk++)
            {
                var role = TSingleton<RoleCardInfoManager>.Instance.RoleInfoData.AllRoleCard.Find(x => x.Rid == config.ModeInfos[i].roleRid);

                listRoleCardInfo.Add(role);
            }
        }

        //随机分配身份
        for (int j = 0; j < config.PlayerCount; j++)
        {
            // Random.Range with ints excludes the upper bound, so the index lies in 0..Count-1;
            // removing the dealt card below keeps any card from being dealt twice. The deck and
            // PlayerConfig each need at least config.PlayerCount entries, or indexing throws.
            int randum = UnityEngine.Random.Range(0, listRoleCardInfo.Count);

            var player = new GamePlayerData();
            // Seats are numbered from 1 in the order of PlayerConfig.
            player.Order = j+1;
            player.RoleInfo = listRoleCardInfo[randum];
            player.PlayerInfo = TSingleton<GameDataManager>.Instance.PlayerConfig[j];
            TSingleton<GameDataManager>.Instance.GamePlayers.Add(player);
            listRoleCardInfo.RemoveAt(randum);
        }

        // The cards left over after dealing are stored as the list itself, so ClearGameData's
        // Clear empties this same list.
        TSingleton<GameDataManager>.Instance.RemainRoleCards = listRoleCardInfo;

    }


    public static bool NvWuIsNeedJIu()
    {
        // Returns true only when some living player is killed and no killed living player is
        // guarded. With A killed and guarded and B killed, the first check finds A and the result
        // is false even though B is unguarded.
        if (TSingleton<GameDataManager>.Instance.LiveGamePlayers.Find(x=>x.IsKill && x.IsShouHu) != null)
        {
            return false;
        }

        if (TSingleton<GameDataManager>.Instance.LiveGamePlayers.Find(x => x.IsKill) == null)
        {
            return false;
        }

        return true;
    }

    //清除角色夜晚的状态
    public static void ClearNightStatus()
    {
        // LiveGamePlayers is re-filtered on each read, but Reset leaves IsDead alone, so the count
        // stays the same through the loop; dead players keep their marks.
        for (int i = 0; i < TSingleton<GameDataManager>.Instance.LiveGamePlayers.Count; i++)
        {
            TSingleton<GameDataManager>.Instance.LiveGamePlayers[i].Reset();
        }
    }

    public static void ClearGameData()
    {
        // Set first so the hall music starts while the rest is cleared.
        TSingleton<GameDataManager>.Instance.CurGameSetp = GameStatues.GameHall;
        TSingleton<GameDataManager>.Instance.GamePlayers.Clear();
        TSingleton<GameDataManager>.Instance.ModeConfig = null;
        TSingleton<GameDataManager>.Instance.PlayerCount = 0;
        // Assumes AllotRole has run at least once; before that RemainRoleCards is null.
        TSingleton<GameDataManager>.Instance.RemainRoleCards.Clear();
        TSingleton<UIPanelManager>.Instance.ClearPanelQueue();
    }

    public static void ResetGameData()
    {

        TSingleton<GameDataManager>.Instance.GamePlayers.Clear();
        // Setting true raises no timer event; only false does.
        TSingleton<GameDataManager>.Instance.IsWatting = true;
        TSingleton<GameDataManager>.Instance.NightNum = 0;
        TSingleton<GameDataManager>.Instance.isHasDu = true;
        TSingleton<GameDataManager>.Instance.LastDefence = null;
        TSingleton<GameDataManager>.Instance.isHasYao = true;
        // AllotRole clears GamePlayers again and deals new cards from the current ModeConfig,
        // which therefore must be set.
        AllotRole();
        // Entering CheckIdentity lowers the music volume to 0.4.
        TSingleton<GameDataManager>.Instance.CurGameSetp = GameStatues.CheckIdentity;
    }

    public static void GameIsEnd(out GameResult result)
    {
        result = new GameResult();

        // The first check that matches ends the game, so the flute win (1013) outranks lovers,
        // wolves and good players: it needs every other living player charmed.
        if (TSingleton<GameDataManager>.Instance.LiveGamePlayers.Find(x => x.RoleInfo.Rid == RoleData.chuidizhe) != null &&
            TSingleton<GameDataManager>.Instance.LiveGamePlayers.Find(x => !x.IsChuiDi && x.RoleInfo.Rid != RoleData.chuidizhe) == null)
        {
            result.IsEnd = true;
            result.type = WinType.cuidizhe;
            return;
        }

        // The lover condition needs an aisheng card among all players, living or dead, and only
        // lovers left alive; with both lovers as the last two alive, renlang wins.
        if (TSingleton<GameDataManager>.Instance.GamePlayers.Find(x => x.RoleInfo.Rid == RoleData.aisheng) != null &&
            TSingleton<GameDataManager>.Instance.LiveGamePlayers.Find(x => !x.IsQinglv) == null)
        {
            result.IsEnd = true;
            result.type = WinType.renlang;
            return;
        }

        // Reached only when the flute and lover checks fail; if nobody is alive, this check
        // matches and wolves win.
        if (TSingleton<GameDataManager>.Instance.LiveGamePlayers.Find(x => x.RoleInfo.Rid != RoleData.langren) == null)
        {
            result.IsEnd = true;
            result.type = WinType.langren;
            return;
        }

        if (TSingleton<GameDataManager>.Instance.LiveGamePlayers.Find(x => x.RoleInfo.Rid == RoleData.langren) == null)
        {
            result.IsEnd = true;
            result.type = WinType.haoren;
            return;
        }


        // By now at least one wolf and one other player are alive; with fewer than three alive,
        // such as one wolf and one villager, wolves win.
        if (TSingleton<GameDataManager>.Instance.LiveGamePlayers.Count < 3)
        {
            if (TSingleton<GameDataManager>.Instance.LiveGamePlayers.Find(x => x.RoleInfo.Rid == RoleData.langren) != null)
            {
                result.IsEnd = true;
                result.type = WinType.langren;
                return;
                
            }
        }

        result.IsEnd = false;


    }

    //晚上死亡的玩家
    public static List<GamePlayerData> NightDeadPlayer()
    {
        // A player dies if killed while neither IsYao nor guarded, or if poisoned; poison kills
        // through a guard. Example: killed and guarded lives, guarded and poisoned dies.
        var list = TSingleton<GameDataManager>.Instance.LiveGamePlayers.FindAll(x => (x.IsKill && !x.IsYao && !x.IsShouHu) || x.IsDu);
        if (list == null)
        {
            return null;
        }

        var zhanglao = list.Find(x => x.RoleInfo.Rid == 1010);
        // Role 1010 survives its first night death once, and the flag then stays set for the rest
        // of the game; his night marks are cleared so later calls this night leave him alive.
        if (zhanglao != null && !zhanglao.IsUseZhangLao)
        {
            zhanglao.IsUseZhangLao = true;
            zhanglao.Reset();
            list.Remove(zhanglao);
        }


        // If any dying player is a lover, every living lover joins the list, so poisoning one
        // lover also returns the other. The list is only returned; no IsDead flag is set here.
        if (list.Find(x => x.IsQinglv) != null)
        {
            var qinglv = TSingleton<GameDataManager>.Instance.LiveGamePlayers.FindAll(x => x.IsQinglv);
            for (int j = 0; j < qinglv.Count; j++)
            {
                if (!list.Contains(qinglv[j]))
                {
                    list.Add(qinglv[j]);
                }
            }

        }

        return list;
    }

}
