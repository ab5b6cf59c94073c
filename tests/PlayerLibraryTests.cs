/*
 * Covers the player library panel: listing, the enlarged view, adding through AddPlayerBox with a
 * built-in icon or an album photo, name refusals and delete mode. State is checked both on screen
 * and in PlayerLibraryRes. Restart shows what survived saving.
 */
using System;
using System.IO;
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;
using Xunit;

public class PlayerLibraryTests : GameTest
{
    /// <summary>
    /// Row paths are numbered from [1], matching the order of the saved list.
    /// </summary>
    const string Lib = "PlayerLibraryPanel/root/", Row = Lib + "Scroll View/Viewport/Content/palyerItem", Box = "AddPlayerBox/root/ButtonRoot/";

    /// <summary>
    /// This is the live saved list, so edits to it appear once the panel is reopened.
    /// </summary>
    static PlayerLibraryRes Saved => TSingleton<PlayerLibraryInfoManager>.Instance.PlayerLibraryRes;

    /// <summary>
    /// Opens the add box, runs any extra clicks (such as picking an icon) before the name is typed,
    /// then confirms.
    /// </summary>
    static void Add(string name, params string[] before)
    {
        Run("click " + Lib + "ButtonRoot/add");
        Run(before);
        Run("type " + Box + "InputField " + name, "click " + Box + "ok");
    }

    [Fact]
    public void LibraryListsPlayersWithWarningAndEnlargedView()
    {
        Run("click GameHallPanel/root/ButtonRoot/PlayerButton");
        // With an empty library the warning is shown with empty text, and no player is enlarged.
        Assert.Equal("", Shown(Lib + "Scroll View/waring"));
        Assert.Null(Shown(Lib + "PlayerShow/Text"));
        Saved.PlayerLibraryInfos.Add(new PlayerLibraryInfo { Name = "Tom", Photo = "GameUI/RoleCard/systemIcon1" });
        Run("click " + Lib + "back", "click GameHallPanel/root/ButtonRoot/PlayerButton");
        Assert.Equal("Tom", Shown(Row + "[1]/Text"));
        Assert.Null(Shown(Lib + "Scroll View/waring"));
        // Clicking a row opens its enlarged view, and its mask closes it.
        Run("click " + Row + "[1]");
        Assert.Equal("Tom", Shown(Lib + "PlayerShow/Text"));
        Run("click " + Lib + "PlayerShow/mask");
        Assert.Null(Shown(Lib + "PlayerShow/Text"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AddWithBuiltInIconIsSavedAndKeptAcrossRestart()
    {
        Run("click GameHallPanel/root/ButtonRoot/PlayerButton");
        Add("Tom", "click AddPlayerBox/root/Scroll View (1)/Viewport/Content/systemIcon3");
        Assert.Equal("Tom", Shown(Row + "[1]/Text"));
        Restart();
        Run("click GameHallPanel/root/ButtonRoot/PlayerButton");
        Assert.Equal("Tom", Shown(Row + "[1]/Text"));
        // The chosen built-in icon is stored as its resource path.
        Assert.Equal("GameUI/RoleCard/systemIcon3", Saved.PlayerLibraryInfos[0].Photo);
    }

    [Fact]
    public void AddWithAlbumPhotoSavesThePicture()
    {
        string photo = Path.Combine(DataPath, "album.png");
        File.WriteAllBytes(photo, new byte[] { 1, 2, 3 });
        // The album pick reads this file, so the saved picture must hold the same three bytes.
        Environment.SetEnvironmentVariable("ALBUM_PHOTO", photo);
        Run("click GameHallPanel/root/ButtonRoot/PlayerButton");
        Add("Ann", "click " + Box + "album");
        // The photo is copied to persistentDataPath under the player's name with a .jpg ending,
        // whatever the source format.
        string saved = Application.persistentDataPath + "/Ann.jpg";
        Assert.Equal(saved, Saved.PlayerLibraryInfos[0].Photo);
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(saved));
        Assert.Equal("Ann", Shown(Row + "[1]/Text"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AddRefusesEmptyAndDuplicateNames()
    {
        Run("click GameHallPanel/root/ButtonRoot/PlayerButton");
        Add("Tom");
        // Confirming with no name is refused.
        Run("click " + Lib + "ButtonRoot/add", "click " + Box + "ok");
        Assert.Equal("请输入玩家姓名！", Shown("MessagePanel/root/content"));
        Run("click MessagePanel/mask", "type " + Box + "InputField Tom", "click " + Box + "ok");
        Assert.Equal("此玩家已在玩家库中，请重新输入姓名！", Shown("MessagePanel/root/content"));
        // Neither refusal added a player.
        Assert.Single(Saved.PlayerLibraryInfos);
    }

    [Fact]
    public void DeleteModeRemovesPlayerAndCancelLeavesIt()
    {
        Run("click GameHallPanel/root/ButtonRoot/PlayerButton");
        Add("Tom");
        Add("Ann");
        // Delete buttons are hidden until sub turns on delete mode.
        Assert.Null(Shown(Row + "[1]/delete"));
        Run("click " + Lib + "ButtonRoot/sub");
        // Shown gives "" for an object that is shown without text.
        Assert.Equal("", Shown(Row + "[2]/delete"));
        Run("click " + Row + "[1]/delete");
        Assert.Null(Shown(Row + "[1]/Text"));
        Run("click " + Lib + "ButtonRoot/cancel");
        Assert.Null(Shown(Row + "[2]/delete"));
        // Cancel leaves delete mode and brings back the add button.
        Assert.Equal("", Shown(Lib + "ButtonRoot/add"));
        Restart();
        Assert.Equal("Ann", Assert.Single(Saved.PlayerLibraryInfos).Name);
    }
}
