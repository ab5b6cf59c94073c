/*
 * Tests of the custom-mode screens that drive the program through text commands given to Run
 * ("click", "slide", "type", "hold", "wait") and check what Shown and Screen report, the saved
 * ModeConfig.json, game data and EngineHost.Exceptions. Row finds a row by the text it shows, so
 * tests address rows by names rather than indexes. OwnConfig replaces the saved configs and
 * restarts, StartGame adds library players and clicks from the hall to a running custom game, and
 * Player reads a dealt player by 1-based order. Each Run step reads the screen as it is at that
 * moment, so helpers that call Row must run after the clicks that show the row.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;
using Xunit;

public class CustomModeTests : GameTest
{
    /// <summary>
    /// Path prefixes for the role-select panel (C), the config editor (A) and the custom game panel
    /// (G); Tile is a player tile path that takes a 1-based "[n]" index, as the loops over players
    /// use it.
    /// </summary>
    const string C = "CustomSelectRolePanel/root/", A = "AddModeConfigPanel/root/", G = "CustomGamePanel/root/";
    const string Msg = "MessagePanel/root/content", Tile = G + "Scroll View/Viewport/Content/palyerItem";

    // The row (parent of the text) showing TEXT on the screen.
    static string Row(string text)
    {
        // Screen lines have the form "path: text"; First takes the first line ending in ": " plus
        // the text, and throws if none does, which fails the test. For "…/modeItem[8]/Name: Mine"
        // the path becomes "…/modeItem[8]/Name" and the row returned is "…/modeItem[8]".
        string line = Screen().Split('\n').First(l => l.EndsWith(": " + text));
        string path = line.Substring(0, line.Length - text.Length - 2);
        return path.Substring(0, path.LastIndexOf('/'));
    }

    static void Press(string path, bool down)
    {
        // Calls the listener's down or up handler directly with null event data, so a test can
        // keep a button held while it checks the screen and release it later.
        var l = UIEventTriggerListener.Get(Host.Find(path));
        if (down) l.OnPointerDown(null); else l.OnPointerUp(null);
    }

    void OwnConfig(string json)
    {
        // Overwrites the whole config file with a ModeConfigs array holding just the given
        // entries; Restart is needed so the program reads the file again.
        File.WriteAllText(Path.Combine(DataPath, "ModeConfig.json"), "{\"ModeConfigs\":[" + json + "]}");
        Restart();
    }

    // From the hall through the config list and choosing players to the custom game.
    static void StartGame(string mode, int players)
    {
        for (int i = 1; i <= players; i++)
        {
            // Library players are added before any click, so the names P1…Pn exist as rows when
            // the player-select panel lists them.
            TSingleton<PlayerLibraryInfoManager>.Instance.PlayerLibraryRes.PlayerLibraryInfos.Add(new PlayerLibraryInfo { Name = "P" + i, Photo = "GameUI/RoleCard/systemIcon0" });
        }
        Run("click GameHallPanel/root/WolfSkill");
        // Row(mode) reads the screen when this command string is built, so the hall click must
        // already have run in the separate Run call above; the same holds for each Row("P" + i)
        // below.
        Run("click " + Row(mode), "click " + C + "ButtonRoot/next", "click SelectPlayerPanel/root/ButtonRoot/add");
        for (int i = 1; i <= players; i++)
        {
            Run("click " + Row("P" + i));
        }
        Run("click SelectPlayerPanel/root/ButtonRoot/ok", "click SelectPlayerPanel/root/ButtonRoot/next");
    }

    /// <summary>
    /// Order is 1-based: Player(1) is GamePlayers[0].
    /// </summary>
    static GamePlayerData Player(int order) => TSingleton<GameDataManager>.Instance.GamePlayers[order - 1];

    [Fact]
    public void ConfigListShowsConfigsAndRefusesChangingDefaults()
    {
        OwnConfig("{\"ModeName\":\"Mine\",\"PlayerCount\":2,\"ModeInfos\":[{\"roleRid\":1001,\"Count\":2}]}");
        Run("click GameHallPanel/root/WolfSkill");
        Assert.EndsWith("modeItem[8]", Row("Mine"));
        Run("click " + Row("10人标准局"));
        Assert.Equal("10人标准局", Shown(C + "modeName"));
        Assert.Equal("人数：10", Shown(C + "PlayerCount"));
        // Row of the role gives "…/Name" (parent of "…/Name/Text"); replacing "/Name" with
        // "/Count/Text" yields the path of that role's count text.
        Assert.Equal("1", Shown(Row("盗贼").Replace("/Name", "/Count/Text")));
        Run("click " + C + "ButtonRoot/config");
        Assert.True(new[] { "add", "modify", "sub", "cancel" }.All(b => Shown(C + "ButtonRoot/" + b) != null));
        Assert.Null(Shown(C + "ButtonRoot/next"));
        Run("click " + C + "ButtonRoot/modify");
        Assert.Equal("不可以修改系统默认配置！", Shown(Msg));
        Run("click " + C + "ButtonRoot/sub");
        Assert.Equal("不可以删除系统默认配置！", Shown(Msg));
        // The mask click dismisses the message; then the written config is selected, deleted with
        // sub, and cancel leaves the config buttons, after which the name must be gone from both
        // the screen and the file.
        Run("click MessagePanel/mask", "click " + Row("Mine"), "click " + C + "ButtonRoot/sub", "click " + C + "ButtonRoot/cancel");
        Assert.DoesNotContain("Mine", Screen());
        Assert.DoesNotContain("Mine", File.ReadAllText(Path.Combine(DataPath, "ModeConfig.json")));
        Run("click " + C + "ButtonRoot/next");
        Assert.Equal("(0/6)", Shown("SelectPlayerPanel/root/progress"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void EditorSavesAConfigAcrossRestarts()
    {
        Run("click GameHallPanel/root/WolfSkill", "click " + C + "ButtonRoot/config", "click " + C + "ButtonRoot/add");
        Assert.Equal("8", Shown(A + "Slider/Text"));
        Assert.DoesNotContain(A + "Scroll View", Screen());
        Run("slide " + A + "Slider 4.2");
        Assert.Equal("5", Shown(A + "Slider/Text"));
        string wolf = Row("狼人"), villager = Row("村民");
        // Wolf count goes 1, 2, 1 (checked below); villager is added four times, which shows as 4
        // after the restart.
        Run("click " + wolf + "/add", "click " + wolf + "/add", "click " + wolf + "/sub", "click " + villager + "/add");
        Run("click " + villager + "/add", "click " + villager + "/add", "click " + villager + "/add", "type " + A + "InputField Five");
        Assert.Equal("1", Shown(wolf + "/count"));
        // "wait 0.1" runs simulated frames after save before the editor is checked as closed and
        // the program is restarted.
        Run("click " + A + "ButtonRoot/save", "wait 0.1");
        Assert.Null(Shown(A + "Slider/Text"));
        Restart();
        Run("click GameHallPanel/root/WolfSkill");
        Run("click " + Row("Five"));
        Assert.Equal("人数：5", Shown(C + "PlayerCount"));
        Run("click " + C + "ButtonRoot/config", "click " + C + "ButtonRoot/modify");
        Assert.Equal("5", Shown(A + "Slider/Text"));
        Assert.Equal("Five", Host.Find(A + "InputField").GetComponent<UnityEngine.UI.InputField>().text);
        Assert.Equal("4", Shown(Row("村民").Replace("/Name", "/Count/Text")));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void EditorSaveChecksNameAndCardCount()
    {
        OwnConfig("{\"ModeName\":\"Old\",\"PlayerCount\":1,\"ModeInfos\":[{\"roleRid\":1001,\"Count\":1}]}");
        Run("click GameHallPanel/root/WolfSkill", "click " + C + "ButtonRoot/config", "click " + C + "ButtonRoot/add");
        // Rows and the save command are built once while the editor is showing and reused for
        // every step.
        string villager = Row("村民"), thief = Row("盗贼"), save = "click " + A + "ButtonRoot/save";
        Run(save);
        Assert.Equal("请输入模式名称！", Shown(Msg));
        Run("type " + A + "InputField Old", save);
        Assert.Equal("已经存在“Old”", Shown(Msg));
        // Traced counts: 2 players with villager 1 is short by 1, villager 3 is over by 1; with
        // the thief added, villager 4 is over by 1, villager 2 is short by 1, and villager 3 (4
        // cards) saves.
        Run("type " + A + "InputField New", "slide " + A + "Slider 2", "click " + villager + "/add", save);
        Assert.Equal("卡牌数量不足，缺1张！", Shown(Msg));
        Run("click " + villager + "/add", "click " + villager + "/add", save);
        Assert.Equal("卡牌数量超过上限1张！", Shown(Msg));
        Run("click " + villager + "/add", "click " + thief + "/add", save);
        Assert.Equal("卡牌数量超过上限1张！", Shown(Msg));
        Run("click " + villager + "/sub", "click " + villager + "/sub", save);
        Assert.Equal("卡牌数量不足，缺1张！", Shown(Msg));
        Run("click MessagePanel/mask", "click " + villager + "/add", save, "wait 0.1");
        Assert.Contains("\"New\",\"PlayerCount\":2", File.ReadAllText(Path.Combine(DataPath, "ModeConfig.json")));
    }

    static void RevealAll(int players, int from = 1)
    {
        for (int i = from; i <= players; i++)
        {
            // A 1.1-second hold passes the one-second reveal hold; the mask click closes the
            // reveal before the next tile.
            Run("hold " + Tile + "[" + i + "] 1.1", "click " + G + "PlayerShow/mask");
        }
    }

    [Fact]
    public void CustomGameRevealsStartsAndEnds()
    {
        StartGame("8人标准局", 8);
        Assert.Equal("长按1秒查看身份", Shown(G + "title"));
        Assert.Null(Shown(G + "PlayerShow/Name"));
        Run("hold " + Tile + "[1] 1.1");
        Assert.Equal(Player(1).RoleInfo.CardName, Shown(G + "PlayerShow/Name"));
        Assert.Null(Shown(Tile + "[1]/name/Text"));
        Run("click " + G + "PlayerShow/mask");
        RevealAll(8, 2);
        Run("click " + G + "ButtonRoot/start");
        Assert.Equal("请法官主持游戏", Shown(G + "title"));
        // While check is held every tile shows its role name; releasing it brings back the player
        // name.
        Press(G + "ButtonRoot/check", true);
        Assert.All(Enumerable.Range(1, 8), i => Assert.Equal(Player(i).RoleInfo.CardName, Shown(Tile + "[" + i + "]/name/Text")));
        Press(G + "ButtonRoot/check", false);
        Assert.Equal("P8", Shown(Tile + "[8]/name/Text"));
        Assert.Null(Shown(G + "Gamerule"));
        Run("click " + G + "ButtonRoot/progress");
        Assert.NotNull(Shown(G + "Gamerule"));
        Run("click " + G + "Gamerule/back");
        Assert.Null(Shown(G + "Gamerule"));
        string menu = "click " + G + "ButtonRoot/endGame", btn = "click MessageOkPanel/root/ButtonRoot/Btn";
        Run(menu);
        Assert.Equal("返回大厅", Shown("MessageOkPanel/root/ButtonRoot/Btn[3]/Text"));
        Run(btn + "[1]");
        Assert.Null(Shown("MessageOkPanel/root/content"));
        GamePlayerData first = Player(1);
        // Option 2 of the end menu deals again, so Player(1) becomes a new object (NotSame
        // compares references); option 3 below returns to the hall and empties GamePlayers.
        Run(menu, btn + "[2]");
        Assert.Equal("长按1秒查看身份", Shown(G + "title"));
        Assert.NotSame(first, Player(1));
        RevealAll(8);
        Run("click " + G + "ButtonRoot/start", menu, btn + "[3]");
        Assert.Null(Shown(G + "title"));
        Assert.Equal("100", Shown("GameHallPanel/root/BackGround/GameObject/Text"));
        Assert.Empty(TSingleton<GameDataManager>.Instance.GamePlayers);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RevealNeedsAFullHoldAndStartNeedsEveryReveal()
    {
        StartGame("8人标准局", 8);
        // Two 0.6-second holds add up to 1.2 seconds, but the tile stays unrevealed, so the hold
        // must last a full second in one press.
        Run("hold " + Tile + "[2] 0.6", "hold " + Tile + "[2] 0.6");
        Assert.Equal("P2", Shown(Tile + "[2]/name/Text"));
        Assert.Null(Shown(G + "PlayerShow/Name"));
        RevealAll(6);
        Run("click " + G + "ButtonRoot/start");
        Assert.Equal("玩家[P7][P8]未查看身份！", Shown(Msg));
        Assert.Equal("长按1秒查看身份", Shown(G + "title"));
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(4, false)]
    public void ThiefTakesThePickedOrTheFirstRemainingCard(int seed, bool pickSecond)
    {
        // The fixed seed makes the deal repeatable; the guard assert below checks that this deal
        // has a thief and two different remaining cards before anything else is tested.
        EngineHost.Seed(seed);
        StartGame("10人标准局", 10);
        // FindIndex gives -1 when no player has the role, so the +1 result is 0 then and otherwise
        // the thief's 1-based order.
        int thief = TSingleton<GameDataManager>.Instance.GamePlayers.FindIndex(x => x.RoleInfo.Rid == 1007) + 1;
        var remain = TSingleton<GameDataManager>.Instance.RemainRoleCards.ToArray();
        Assert.True(thief > 0 && remain[0] != remain[1]);
        Run("hold " + Tile + "[" + thief + "] 1.1");
        Assert.Equal(remain[0].CardName, Shown(G + "PlayerShow/palyerItem1/Name/Text"));
        Assert.Equal(remain[1].CardName, Shown(G + "PlayerShow/palyerItem2/Name/Text"));
        if (pickSecond)
        {
            Run("click " + G + "PlayerShow/palyerItem2");
        }
        Run("click " + G + "PlayerShow/mask");
        // Same compares references: the thief holds the clicked second card, or the first
        // remaining card when nothing was clicked before the mask closed the reveal.
        Assert.Same(remain[pickSecond ? 1 : 0], Player(thief).RoleInfo);
    }
}
