/*
 * Exercises choosing players for a game. OpenCustom fills the library and optionally the
 * last-round list, then opens the selection for the custom config. The roster, the players not yet
 * chosen, opens with add and is confirmed with ok, through Tick or Pick. Next checks the count
 * against the config and starts the game, dealing a role to each chosen player. After a game
 * starts, the chosen players become the saved last round.
 */
using System.Linq;
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.GameUI.GameHall;
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;
using Xunit;

public class SelectPlayerTests : GameTest
{
    const string Sel = "SelectPlayerPanel/root/", Roster = Sel + "PlayerScroll View/", Chosen = Sel + "Scroll View/Viewport/Content/playerItem";

    static PlayerLibraryInfoManager Lib => TSingleton<PlayerLibraryInfoManager>.Instance;

    // Fills the library (and the last round) and opens choosing players of the 6-player custom config.
    static void OpenCustom(int players, int lastRound = 0)
    {
        // Players are named P1 to Pn in library order. The first lastRound of them also go into
        // the last-round list.
        for (int i = 1; i <= players; i++)
        {
            var p = new PlayerLibraryInfo { Name = "P" + i, Photo = "GameUI/RoleCard/systemIcon0" };
            Lib.PlayerLibraryRes.PlayerLibraryInfos.Add(p);
            if (i <= lastRound)
            {
                Lib.CurPlayerLibraryRes.PlayerLibraryInfos.Add(p);
            }
        }
        Run("click GameHallPanel/root/WolfSkill", "click CustomSelectRolePanel/root/ButtonRoot/next");
    }

    static void Tick(params int[] rows)
    {
        // Tick opens the roster first, while Pick assumes it is already open.
        Run("click " + Sel + "ButtonRoot/add");
        Pick(rows);
    }

    static void Pick(params int[] rows)
    {
        Run(rows.Select(i => "click " + Roster + "Viewport/Content/playerItem[" + i + "]").ToArray());
        Run("click " + Sel + "ButtonRoot/ok");
    }

    // Names shown in a list, in screen order.
    static string[] Names(string list)
    {
        // Matches lines starting with the list path and keeps the trimmed text after ": ".
        return Screen().Split('\n').Where(l => l.StartsWith(list)).Select(l => l.Substring(l.IndexOf(": ") + 2).Trim()).ToArray();
    }

    static string[] Dealt()
    {
        // Every seated player must already hold a role card when the game panel opens.
        Assert.All(TSingleton<GameDataManager>.Instance.GamePlayers, p => Assert.NotNull(p.RoleInfo));
        return TSingleton<GameDataManager>.Instance.GamePlayers.Select(p => p.PlayerInfo.Name).ToArray();
    }

    [Fact]
    public void StandardModeRosterOkAndNextOpensStandardGame()
    {
        OpenCustom(9);
        // The custom config is left again, so the standard mode selection opens next.
        Run("click " + Sel + "last", "click CustomSelectRolePanel/root/back");
        Run("click GameHallPanel/root/StandardWolfSkill", "click StandardSelectRolePanel/root/ButtonRoot/next");
        // The roster stays hidden until add is pressed.
        Assert.Empty(Names(Roster));
        Run("click " + Sel + "ButtonRoot/add");
        Assert.Equal(9, Names(Roster).Length);
        // Picking 8 of the 9 fills the standard config's 8 seats, so P8 is left out.
        Pick(1, 2, 3, 4, 5, 6, 7, 9);
        Assert.Equal("(8/8)", Shown(Sel + "progress"));
        Assert.Empty(Names(Roster));
        Assert.Equal("P9", Names(Chosen)[7]);
        Run("click " + Sel + "ButtonRoot/next");
        Assert.True(Panel<StandardGamePanel>().gameObject.activeSelf);
        var names = new[] { "P1", "P2", "P3", "P4", "P5", "P6", "P7", "P9" };
        Assert.Equal(names, Dealt());
        // After a restart, the last-round list holds exactly the dealt players.
        Restart();
        Assert.Equal(names, Lib.CurPlayerLibraryRes.PlayerLibraryInfos.Select(p => p.Name));
    }

    [Fact]
    public void LastRoundToggleTicksLastPlayersAndNextOpensCustomGame()
    {
        OpenCustom(8, 6);
        // The roster's Toggle ticks the six last-round players, which fills the 6-seat custom
        // config.
        Run("click " + Sel + "ButtonRoot/add", "toggle " + Roster + "Toggle on", "click " + Sel + "ButtonRoot/ok");
        Assert.Equal("(6/6)", Shown(Sel + "progress"));
        Run("click " + Sel + "ButtonRoot/next");
        Assert.True(Panel<CustomGamePanel>().gameObject.activeSelf);
        Assert.Equal(new[] { "P1", "P2", "P3", "P4", "P5", "P6" }, Dealt());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void NewPlayerTileAddsToLibraryAndGame()
    {
        OpenCustom(1);
        // The new name joins both the library, after P1, and the chosen list.
        Run("click " + Sel + "Scroll View/Viewport/Content/NewPlayer", "type AddPlayerBox/root/ButtonRoot/InputField Zed", "click AddPlayerBox/root/ButtonRoot/ok");
        Assert.Equal(new[] { "Zed" }, Names(Chosen));
        Assert.Equal("(1/6)", Shown(Sel + "progress"));
        Restart();
        Assert.Equal("Zed", Lib.PlayerLibraryRes.PlayerLibraryInfos[1].Name);
    }

    [Fact]
    public void SubRemovesTickedChosenPlayersBackToRoster()
    {
        OpenCustom(3);
        Tick(1, 2, 3);
        // Clicking a chosen row marks it, and sub sends it back to the roster.
        Run("click " + Chosen + "[2]", "click " + Sel + "ButtonRoot/sub");
        Assert.Equal("(2/6)", Shown(Sel + "progress"));
        Assert.Equal(new[] { "P1", "P3" }, Names(Chosen));
        Run("click " + Sel + "ButtonRoot/add");
        Assert.Equal(new[] { "P2" }, Names(Roster));
    }

    [Fact]
    public void NextRefusesTooManyAndTooFewPlayers()
    {
        OpenCustom(8);
        Tick(1, 2, 3, 4, 5);
        Run("click " + Sel + "ButtonRoot/next");
        // Five chosen for six seats is one short.
        Assert.Equal("玩家数量缺1位。", Shown("MessagePanel/root/content"));
        Run("click MessagePanel/mask");
        Tick(6, 7, 8);
        Run("click " + Sel + "ButtonRoot/next");
        // Eight chosen is two over, and the custom game panel was never created.
        Assert.Equal("玩家数量多了2位。", Shown("MessagePanel/root/content"));
        Assert.Null(Panel<CustomGamePanel>());
    }
}
