/*
 * Drives GameLogic's rule checks directly on the shared GameDataManager, skipping the UI. Seat
 * builds the table, and tests then flip status flags on the returned players and read the outcome
 * of GameIsEnd, NightDeadPlayer, NvWuIsNeedJIu or AllotRole. The GameTest constructor rebuilds the
 * singletons, so each test starts from fresh data.
 */
using System.Linq;
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.InfoManager;
using Xunit;

public class GameLogicTests : GameTest
{
    static GameDataManager Data => TSingleton<GameDataManager>.Instance;

    /// <summary>
    /// Clears GamePlayers before adding, so flags from an earlier Seat never carry over. It returns
    /// the same objects that GamePlayers holds, so flags set through the array reach GameLogic.
    /// Array index follows argument order.
    /// </summary>
    static GamePlayerData[] Seat(params int[] rids)
    {
        Data.GamePlayers.Clear();
        Data.GamePlayers.AddRange(rids.Select(r => new GamePlayerData { RoleInfo = new RoleCardInfo { Rid = r } }));
        return Data.GamePlayers.ToArray();
    }

    /// <summary>
    /// Gives null while the game continues, and otherwise the winning WinType.
    /// </summary>
    static WinType? Winner()
    {
        GameLogic.GameIsEnd(out GameResult result);
        return result.IsEnd ? result.type : null;
    }

    [Fact]
    public void GameIsEndNamesEachWinner()
    {
        var p = Seat(1002, 1001, 1003, 1013);
        Assert.Null(Winner());
        // Two of the four seats flagged IsChuiDi are not enough; adding the third gives cuidizhe.
        p[0].IsChuiDi = p[1].IsChuiDi = true;
        Assert.Null(Winner());
        p[2].IsChuiDi = true;
        Assert.Equal(WinType.cuidizhe, Winner());
        // Once p[3] is dead, the same flags no longer give a result.
        p[3].IsDead = true;
        Assert.Null(Winner());
        p[0].IsDead = true;
        Assert.Equal(WinType.haoren, Winner());
        p = Seat(1002, 1002, 1001);
        p[2].IsDead = true;
        Assert.Equal(WinType.langren, Winner());
        p = Seat(1002, 1001, 1003);
        p[2].IsDead = true;
        Assert.Equal(WinType.langren, Winner());
        p = Seat(1006, 1002, 1001, 1003);
        p[1].IsQinglv = p[2].IsQinglv = true;
        // With seats 0 and 3 dead and the two lovers left alive, the result is renlang.
        p[0].IsDead = p[3].IsDead = true;
        Assert.Equal(WinType.renlang, Winner());
    }

    [Fact]
    public void NightDeadPlayerAppliesGuardWitchElderAndLovers()
    {
        var p = Seat(1001, 1001, 1010, 1001, 1001);
        p[0].IsKill = p[0].IsShouHu = true;
        // A guarded bite kills nobody, and so does an unguarded bite with IsYao set.
        Assert.Empty(GameLogic.NightDeadPlayer());
        p[0].IsShouHu = false;
        p[0].IsYao = true;
        Assert.Empty(GameLogic.NightDeadPlayer());
        p[1].IsDu = p[1].IsShouHu = true;
        p[2].IsKill = true;
        Assert.Equal(new[] { p[1] }, GameLogic.NightDeadPlayer());
        // Asking twice gives the same answer, so NightDeadPlayer leaves the night flags in place.
        Assert.Equal(new[] { p[1] }, GameLogic.NightDeadPlayer());
        // The seat dealt 1010 survives its first bite but dies when bitten again after
        // ClearNightStatus.
        GameLogic.ClearNightStatus();
        p[2].IsKill = true;
        Assert.Equal(new[] { p[2] }, GameLogic.NightDeadPlayer());
        p[2].IsKill = false;
        p[3].IsQinglv = p[4].IsQinglv = true;
        p[3].IsKill = true;
        // A bitten lover takes the other lover along, in seat order.
        Assert.Equal(new[] { p[3], p[4] }, GameLogic.NightDeadPlayer());
    }

    [Fact]
    public void WitchIsOfferedTheAntidoteForALivingUnguardedBiteOnly()
    {
        var p = Seat(1001, 1001, 1001);
        Assert.False(GameLogic.NvWuIsNeedJIu());
        p[0].IsKill = p[0].IsShouHu = true;
        Assert.False(GameLogic.NvWuIsNeedJIu());
        p[0].IsShouHu = false;
        Assert.True(GameLogic.NvWuIsNeedJIu());
        p[0].IsDead = true;
        GameLogic.ClearNightStatus();
        // A dead seat still flagged IsKill gets no antidote offer after ClearNightStatus.
        Assert.False(GameLogic.NvWuIsNeedJIu());
    }

    [Fact]
    public void AllotRoleDealsOneCardASeatAndKeepsTheRest()
    {
        // Find returns null when no config has PlayerCount 10, and the next steps then throw.
        ModeConfig config = TSingleton<ModeConfigInfoManager>.Instance.StandardModeConfigRes.ModeConfigs.Find(x => x.PlayerCount == 10);
        Data.ModeConfig = config;
        Data.PlayerConfig.AddRange(TSingleton<PlayerLibraryInfoManager>.Instance.DefaultPlayerLibraryRes.PlayerLibraryInfos);
        GameLogic.AllotRole();
        Assert.Equal(Enumerable.Range(1, 10), Data.GamePlayers.Select(x => x.Order));
        Assert.Equal(Data.PlayerConfig.Take(10), Data.GamePlayers.Select(x => x.PlayerInfo));
        // All dealt cards plus the remainder equal the config's cards, so this config holds 12
        // cards for 10 seats.
        Assert.Equal(2, Data.RemainRoleCards.Count);
        Assert.Equal(config.ModeInfos.SelectMany(x => Enumerable.Repeat(x.roleRid, x.Count)).OrderBy(x => x),
            Data.GamePlayers.Select(x => x.RoleInfo).Concat(Data.RemainRoleCards).Select(x => x.Rid).OrderBy(x => x));
    }
}
