/*
 * Clicks through the hall and its side panels, meaning help, the role library and settings, by
 * scene paths, and reads back what they show. Rows and Row parse the text returned by Screen():
 * each line holds a path, then ": " and then the shown text. Tests chain clicks, slides and
 * dropdown choices through Run. Some tests then call Restart to check that choices are kept in the
 * persistent data folder. Most end by asserting that EngineHost recorded no exceptions.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.GameFrame.GameUI;
using Assets.Scripts.GameFrame.GameUI.GameHall;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HallTests : GameTest
{
    /// <summary>
    /// Path prefixes of the panels in the scene. They are joined with child names to form click
    /// targets and Shown lookups.
    /// </summary>
    const string Hall = "GameHallPanel/root/";
    const string Tip = Hall + "BackGround/Image/lang/Image/Text";
    const string Lib = "RoleLibraryPanel/root/";
    const string Set = "GameSettingPanel/root/";
    const string Msg = "MessagePanel/root/content";

    // The shown role rows, "name" per row in list order.
    static string Rows()
    {
        // Keeps only the role-row lines and takes the text after the first ": ". Row names
        // therefore come out space-separated in the order Screen() lists them.
        return string.Join(" ", Screen().Split('\n').Where(l => l.Contains("/palyerItem")).Select(l => l.Substring(l.IndexOf(": ") + 2)));
    }

    static string Row(string name)
    {
        // First throws when no shown row ends with that name, so the test fails at the lookup
        // itself.
        string line = Screen().Split('\n').First(l => l.Contains("/palyerItem") && l.EndsWith(": " + name));
        // Cutting at "/Name/Text" leaves the row object's own path, which can be clicked or
        // extended with "/select".
        return line.Substring(0, line.IndexOf("/Name/Text"));
    }

    [Fact]
    public void HelpOpensAndItsBackClosesIt()
    {
        Run("click " + Hall + "BackGround/help");
        Assert.True(Panel<GameHelpPanel>().gameObject.activeSelf);
        Run("click GameHelpPanel/root/back");
        Assert.False(Panel<GameHelpPanel>().gameObject.activeSelf);
        // The hall still shows 100 after the help panel closes.
        Assert.Equal("100", Shown(Hall + "BackGround/GameObject/Text"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void HighSkillIsComingSoon()
    {
        Run("click " + Hall + "ButtonRoot/HigtSkill");
        Assert.Equal("敬请期待", Shown(Msg));
        Run("click MessagePanel/mask");
        Assert.Null(Shown(Msg));
    }

    [Fact]
    public void TipHidesAfterTenSecondsAndTheHallRefreshesOnReturn()
    {
        // The tip is still up at 9.5 seconds and gone at 10.5.
        Run("wait 9.5");
        Assert.NotNull(Shown(Tip));
        Run("wait 1");
        Assert.Null(Shown(Tip));
        // Zuanshi is changed behind the hall's back. The new count only appears because returning
        // from the role library refreshes the hall.
        GameSetting.Zuanshi = 70;
        Run("click " + Hall + "ButtonRoot/RoleButton", "click " + Lib + "back");
        Assert.False(string.IsNullOrEmpty(Shown(Tip)));
        Assert.Equal("70", Shown(Hall + "BackGround/GameObject/Text"));
    }

    [Fact]
    public void RoleLibraryFiltersByEditionAndShowsTheClickedCard()
    {
        Run("click " + Hall + "ButtonRoot/RoleButton");
        // With no filter, all 13 roles are listed, and the first row's card is shown.
        Assert.Equal("村民 狼人 预言家 女巫 猎人 丘比特 盗贼 守卫 白痴 长老 白狼王 野孩子 吹笛者", Rows());
        Assert.Equal("村民", Shown(Lib + "RoleInfo/name/name"));
        Assert.Equal("没有技能的好人，靠发言和投票找出狼人。", Shown(Lib + "RoleInfo/desc/name"));
        Assert.StartsWith("村民没有夜间技能", Shown(Lib + "RoleInfo/desc1/name"));
        Run("click " + Lib + "ButtonRoot/base");
        Assert.Equal("村民 狼人 预言家 女巫 猎人 丘比特 盗贼 守卫", Rows());
        // Each edition filter narrows the rows and shows the first row of the new list.
        Run("click " + Lib + "ButtonRoot/newmoon");
        Assert.Equal("白痴 长老", Rows());
        Assert.Equal("白痴", Shown(Lib + "RoleInfo/name/name"));
        Run("click " + Lib + "ButtonRoot/newmoonextra");
        Assert.Equal("白狼王 野孩子 吹笛者", Rows());
        Run("click " + Row("吹笛者"));
        Assert.Equal("吹笛者", Shown(Lib + "RoleInfo/name/name"));
        Assert.Equal("每晚蛊惑两名玩家。", Shown(Lib + "RoleInfo/desc/name"));
        Run("click " + Lib + "back");
        Assert.False(Panel<RoleLibraryPanel>().gameObject.activeSelf);
        Assert.Equal("50", Shown(Hall + "StandardWolfSkill/GameObject/Text"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RoleLibraryMarksOneRowAndReopensOnAllWithTheFirstSelected()
    {
        Run("click " + Hall + "ButtonRoot/RoleButton");
        string first = Row("村民"), wolf = Row("狼人");
        Run("click " + wolf);
        // Only the clicked row shows its select marker.
        Assert.True(Host.Find(wolf + "/select").activeSelf);
        Assert.False(Host.Find(first + "/select").activeSelf);
        // Choosing "all" keeps the currently shown card.
        Run("click " + Lib + "ButtonRoot/all");
        Assert.Equal("狼人", Shown(Lib + "RoleInfo/name/name"));
        Run("click " + Lib + "ButtonRoot/newmoon", "click " + Lib + "back", "click " + Hall + "ButtonRoot/RoleButton");
        // Reopening resets to all 13 rows with the first one selected, even though newmoon was
        // active at the last close.
        Assert.Equal(13, Rows().Split(' ').Length);
        Assert.Equal("村民", Shown(Lib + "RoleInfo/name/name"));
        Assert.True(Host.Find(Row("村民") + "/select").activeSelf);
    }

    [Fact]
    public void SettingsStoreVolumesAndSpeedSaveOnBackAndQuit()
    {
        // The speed label reads 21S for a slide to 20.3, while GameSetting keeps 20.3.
        Run("click " + Hall + "BackGround/Setting", "slide " + Set + "music 0.3", "slide " + Set + "sound 0.4", "slide " + Set + "Speed 20.3");
        Assert.Equal("21S", Shown(Set + "Speed/time"));
        Run("click " + Set + "back");
        Assert.False(Panel<GameSettingPanel>().gameObject.activeSelf);
        // Restart reuses DataPath, so the values below must come from the saved settings.
        Restart();
        AudioSource[] source = TSingleton<AudioManager>.Instance.m_source;
        Assert.Equal(new[] { 0.3f, 0.4f, 20.3f }, new[] { source[0].volume, source[1].volume, GameSetting.Speed });
        Run("click " + Hall + "BackGround/Setting");
        Assert.Equal("21S", Shown(Set + "Speed/time"));
        // Shutdown only sets QuitRequested on the host, so the test can carry on.
        Run("click " + Set + "shutdown");
        Assert.True(EngineHost.QuitRequested);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void VoiceAndHallMusicWaitForASuccessfulShare()
    {
        // Before any share, a voice choice is refused and the dropdown falls back to 0.
        Run("click " + Hall + "BackGround/Setting", "choose " + Set + "yuyin 1");
        Assert.Equal("分享后才可以选择哦！", Shown(Msg));
        Assert.Equal(0, Host.Find(Set + "yuyin").GetComponent<Dropdown>().value);
        // Pressing share without a successful answer writes share1.png but still refuses the
        // choice.
        Run("click MessagePanel/mask", "click " + Set + "share", "choose " + Set + "gamehall 1");
        Assert.Equal("分享后才可以选择哦！", Shown(Msg));
        Assert.Equal("基础 恢宏", GameSetting.YuyinType + " " + GameSetting.GameHallMusic);
        Assert.True(File.Exists(Path.Combine(DataPath, "share1.png")));
        // Reopened, the saved choices are shown again without a refusal.
        Run("click MessagePanel/mask", "click " + Set + "back", "click " + Hall + "BackGround/Setting");
        Assert.Null(Shown(Msg));
        // Only a share answered with success unlocks both dropdowns.
        ShareSDK.AnswerNextShareWithSuccess();
        Run("click " + Set + "share", "choose " + Set + "yuyin 1", "choose " + Set + "gamehall 1");
        Assert.Null(Shown(Msg));
        Assert.Equal("经典 高雅", GameSetting.YuyinType + " " + GameSetting.GameHallMusic);
        // The hall music choice also swaps the clip on the first audio source.
        Assert.Equal("高雅", TSingleton<AudioManager>.Instance.m_source[0].clip.name);
        Assert.Empty(EngineHost.Exceptions);
    }
}
