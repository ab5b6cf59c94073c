/*
 * Plays the standard mode from the hall through setup, card reveal, night and day turns to the end
 * screen, using scripted clicks, holds and slides. P picks a player by role id, Tile finds that
 * player's on-screen tile, Act clicks tiles and then a numbered button, and Until polls the title
 * until a turn begins. Deal seeds the random generator before setup so role assignment repeats,
 * and Reveal must follow it before play can start. ClipRecorder runs alongside to capture the
 * order of narration clips for comparison.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.GameUI;
using Assets.Scripts.GameFrame.GameUI.GameHall;
using UnityEngine;
using Xunit;

public class StandardModeTests : GameTest
{
    /// <summary>
    /// Tile paths take a bracketed index starting at 1.
    /// </summary>
    const string Game = "StandardGamePanel/root/", Tiles = Game + "Scroll View/Viewport/Content/palyerItem", Btn = Game + "ButtonRoot/btn0";

    static GamePlayerData P(int rid, int n = 0)
    {
        // n picks among players sharing one Rid in GamePlayers order; ElementAt throws if there
        // are too few.
        return GameDataManager.Instance.GamePlayers.Where(x => x.RoleInfo.Rid == rid).ElementAt(n);
    }

    static string Tile(GamePlayerData p)
    {
        // The loop has no bound and relies on p having an active tile.
        for (int i = 1; ; i++)
        {
            GameObject o = Host.Find(Tiles + "[" + i + "]");
            if (o.activeSelf && o.GetComponent<StandardGameCorePlayerItem>().m_data == p)
            {
                return Tiles + "[" + i + "]";
            }
        }
    }

    /// <summary>
    /// Tiles are clicked before the button, so the selection is in place when the button confirms
    /// it.
    /// </summary>
    static void Act(int button, params GamePlayerData[] players)
    {
        foreach (GamePlayerData p in players)
        {
            Run("click " + Tile(p));
        }
        Run("click " + Btn + button);
    }

    static void Until(string title)
    {
        // Polls up to 400 waits of 0.5 s, then asserts so a timeout fails with the expected title.
        for (int i = 0; i < 400 && Shown(Game + "BackGround/title") != title; i++)
        {
            Run("wait 0.5");
        }
        Assert.Equal(title, Shown(Game + "BackGround/title"));
    }

    // Hall to the deal of COUNT default players; Reveal looks at every card and starts.
    static void Deal(int count, int seed)
    {
        // Seeding before the setup clicks makes the deal's random draws repeat; custom roles are
        // turned off so the default set for count players is dealt.
        EngineHost.Seed(seed);
        Run("click GameHallPanel/root/StandardWolfSkill", "slide StandardSelectRolePanel/root/Slider " + count,
            "toggle StandardSelectRolePanel/root/system/custom off", "click StandardSelectRolePanel/root/ButtonRoot/next");
    }

    static void Reveal(int count)
    {
        for (int i = 1; i <= count; i++)
        {
            // A hold of 1.1 s opens the card (a 0.5 s hold does not), and the mask closes it;
            // button 2 then starts play.
            Run("hold " + Tiles + "[" + i + "] 1.1", "click " + Game + "PageRoot/PlayerShow/mask");
        }
        Run("click " + Btn + 2);
    }

    // The first day after a night with deaths: SHERIFF elected, the dead seen, speeches, VOTED out.
    static void FirstDayAfterDeaths(GamePlayerData sheriff, GamePlayerData voted)
    {
        Until(StandardGamePanel.UIString.xuanjingzhangOn);
        Act(2, sheriff);
        Until(StandardGamePanel.UIString.buttonokcanku);
        // Closes the page of night results shown after the election.
        Run("click " + Game + "PageRoot/Yewanjieguo/ok");
        Until(StandardGamePanel.UIString.fayan);
        Act(2);
        Until(StandardGamePanel.UIString.toupiao);
        Act(2, voted);
    }

    // Each clip the sound source is given, seen at the start and at the end of every frame.
    class ClipRecorder : MonoBehaviour
    {
        /// <summary>
        /// Each clip is recorded once when it replaces a different one; nulls are skipped but reset
        /// m_last, so A, null, A records A twice.
        /// </summary>
        public readonly List<string> Clips = new List<string>();
        AudioClip m_last;

        /// <summary>
        /// Calling Update again at the end of each frame samples twice per frame, catching a clip
        /// that is set and replaced after the normal Update.
        /// </summary>
        IEnumerator Start()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();
                Update();
            }
        }

        void Update()
        {
            AudioClip clip = TSingleton<AudioManager>.Instance.m_source[1].clip;
            if (clip != m_last && clip != null)
            {
                Clips.Add(clip.name);
            }
            m_last = clip;
        }
    }

    [Fact]
    public void WholeGameFromHallToWinnerAndBack()
    {
        ClipRecorder recorder = new GameObject("ClipRecorder").AddComponent<ClipRecorder>();
        // Speed 2 shortens the timed turns waited on below.
        Run("click GameHallPanel/root/BackGround/Setting", "slide GameSettingPanel/root/Speed 2", "click GameSettingPanel/root/back");
        Deal(8, 3);
        Run("click " + Btn + 2);
        // Starting before any card is seen gives a message naming the first unseen player.
        Assert.Contains("[玩家1]", Shown("MessagePanel/root/content"));
        Run("click MessagePanel/mask");
        Reveal(8);
        Until(StandardGamePanel.UIString.shouweiOn);
        Act(2, P(RoleData.yuyanjia));
        Until(StandardGamePanel.UIString.langrenOn);
        Act(2, P(1001));
        Until(StandardGamePanel.UIString.nvwuOn);
        Act(1);
        Until(StandardGamePanel.UIString.yuyanjiaOn);
        Act(2, P(RoleData.langren));
        Assert.Equal("坏人", Shown(Game + "PageRoot/GoodPlayerShow/Name"));
        Run("click " + Game + "PageRoot/GoodPlayerShow/mask");
        Until(StandardGamePanel.UIString.xuanjingzhangOn);
        Act(2, P(RoleData.lieren));
        Until(StandardGamePanel.UIString.fayan);
        Act(2);
        Until(StandardGamePanel.UIString.toupiao);
        // The second player with Rid 1001.
        Act(2, P(1001, 1));
        Assert.Equal(StandardGamePanel.UIString.yiyan, Shown(Game + "BackGround/title"));
        Act(2);
        Until(StandardGamePanel.UIString.shouweiOn);
        Act(2, P(RoleData.yuyanjia));
        // The guard may not protect the same player two nights running, so another target is
        // chosen.
        Assert.Equal("连续两局不能守护同一个玩家！", Shown("MessagePanel/root/content"));
        Run("click MessagePanel/mask");
        Act(2, P(RoleData.nvwu));
        Until(StandardGamePanel.UIString.langrenOn);
        Act(2, P(RoleData.lieren));
        Until(StandardGamePanel.UIString.nvwuOn);
        Act(1, P(RoleData.langren));
        Until(StandardGamePanel.UIString.yuyanjiaOn);
        // With no seer action, 2.2 s later the turn has ended on its own.
        Run("wait 2.2");
        Assert.Equal(StandardGamePanel.UIString.yuyanjiaOff, Shown(Game + "BackGround/title"));
        Until(StandardGamePanel.UIString.buttonokcanku);
        Run("click " + Game + "PageRoot/Yewanjieguo/ok");
        Act(2, P(RoleData.yuyanjia));
        Assert.Equal(StandardGamePanel.UIString.nieren, Shown(Game + "BackGround/title"));
        Act(1, P(RoleData.langren, 1));
        Assert.Equal("好人胜利", Shown(Game + "PageRoot/GameEnd/BackGround/frameo3/title"));
        Assert.Equal("玩家8", Shown(Game + "PageRoot/GameEnd/Scroll View/Content/palyerItem[8]/name/Text"));
        Run("click " + Game + "PageRoot/GameEnd/Share", "wait 0.1");
        Assert.Contains("ShareSDK ShowPlatformList: Cancel 这局比赛真是精彩，你要和我们一起玩吗？", EngineHost.Log);
        string[] night = { "tianheile", "shouwuzhengyan", "langrenzhengyan", "nvwuzhengyan", "yuyanjiazhengyan", "tianliangle" };
        string[] clips = night.Concat(new[] { "xuanjingzhang", "zuowanpinganye", "fayan", "toupiao", "yiyan" }).Concat(night)
            .Concat(new[] { "zuowansideshi", "yijiaojingzhang", "lierenkiaqiang", "gameover" }).ToArray();
        // Expected names carry a two-character prefix; recorded clips outside the list are
        // dropped, and the rest must match in order and count.
        Assert.Equal(clips.Select(c => "基础" + c), recorder.Clips.Where(c => clips.Contains(c.Substring(2))));
        Run("click " + Game + "PageRoot/GameEnd/ok", "click MessageOkPanel/root/ButtonRoot/Btn[3]");
        // Fifty diamonds left after the game, from 100 minus the 50 that setup requires.
        Assert.Equal("50", Shown("GameHallPanel/root/BackGround/GameObject/Text"));
        // The only exceptions allowed come from OnNoAd.
        Assert.All(EngineHost.Exceptions, e => Assert.Contains("OnNoAd", e.StackTrace));
    }

    [Fact]
    public void SetupNeedsDiamondsAndFollowsTheSlider()
    {
        GameSetting.Zuanshi = 49;
        Run("click GameHallPanel/root/StandardWolfSkill");
        Assert.Equal("您的钻石不足可以前往夺宝免费获取钻石", Shown("MessagePanel/root/content"));
        Run("click MessagePanel/mask");
        // Forty-nine is refused and fifty accepted, so setup needs at least 50.
        GameSetting.Zuanshi = 50;
        Run("click GameHallPanel/root/StandardWolfSkill");
        const string Setup = "StandardSelectRolePanel/root/";
        Assert.Equal("8", Shown(Setup + "PlayerCount"));
        Assert.Equal("守卫", Shown(Setup + "Scroll View/Viewport/Content/roleItem[5]/Name/Text"));
        Run("slide " + Setup + "Slider 9.2");
        Assert.Equal("10", Shown(Setup + "PlayerCount"));
        Assert.Equal("盗贼", Shown(Setup + "Scroll View/Viewport/Content/roleItem[1]/Name/Text"));
        Run("slide " + Setup + "Slider 13", "click " + Setup + "ButtonRoot/next");
        Assert.Equal("13", Shown(Setup + "PlayerCount"));
        // With 13 players, next does not open player selection; with 10 it does and hides the
        // setup panel.
        Assert.Null(Panel<SelectPlayerPanel>());
        Run("slide " + Setup + "Slider 10", "click " + Setup + "ButtonRoot/next");
        Assert.True(Panel<SelectPlayerPanel>().gameObject.activeSelf);
        Assert.False(Panel<StandardSelectRolePanel>().gameObject.activeSelf);
    }

    [Fact]
    public void SheriffVotedOutWithThreeLeftKeepsNoBadgeAndNightFalls()
    {
        Deal(6, 1);
        Reveal(6);
        Until(StandardGamePanel.UIString.langrenOn);
        Act(2, P(1001));
        Until(StandardGamePanel.UIString.nvwuOn);
        Act(2, P(RoleData.langren));
        Until(StandardGamePanel.UIString.yuyanjiaOn);
        Act(2, P(RoleData.langren, 1));
        Run("click " + Game + "PageRoot/GoodPlayerShow/mask");
        // The sheriff is the one voted out; with three alive, no badge handover is asked and night
        // follows.
        FirstDayAfterDeaths(P(RoleData.yuyanjia), P(RoleData.yuyanjia));
        Assert.Equal(3, GameDataManager.Instance.LiveGamePlayers.Count);
        Until(StandardGamePanel.UIString.langrenOn);
    }

    [Fact]
    public void EarlyReleaseResetsAndTheThiefTakesAChosenCard()
    {
        Deal(10, 5);
        Run("hold " + Tiles + "[1] 0.5");
        Assert.Null(Shown(Game + "PageRoot/PlayerShow/Name"));
        // Releasing at 0.5 s opens no card and resets the timer fill to 0.
        Assert.Equal(0f, Host.Find(Tiles + "[1]/timer").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Reveal(10);
        Until(StandardGamePanel.UIString.daozeiOn);
        GamePlayerData thief = P(RoleData.daozei);
        RoleCardInfo second = GameDataManager.Instance.RemainRoleCards[1];
        // The second remaining card appears in palyerItem2, so the item names count from 1 while
        // the list counts from 0.
        Assert.Equal(second.CardName, Shown(Game + "PageRoot/DaoZeiSelect/palyerItem2/name"));
        Run("click " + Game + "PageRoot/DaoZeiSelect/palyerItem2", "click " + Game + "PageRoot/DaoZeiSelect/ok");
        Assert.Same(second, thief.RoleInfo);
        // Confirming the choice hides the ok button.
        Assert.Null(Shown(Game + "PageRoot/DaoZeiSelect/ok"));
    }

    [Fact]
    public void LoversAreCheckedAndDieTogetherAndAPoisonedHunterDoesNotShoot()
    {
        Deal(9, 7);
        Reveal(9);
        Until(StandardGamePanel.UIString.aoshenOn);
        GamePlayerData lover = P(1001), seer = P(RoleData.yuyanjia);
        Act(2, lover, seer);
        Until(StandardGamePanel.UIString.querenqinglvOn);
        Act(2);
        // Confirming the lovers before every card is checked is refused with a message.
        Assert.Contains("未查看身份", Shown("MessagePanel/root/content"));
        Run("click MessagePanel/mask");
        foreach (GamePlayerData p in GameDataManager.Instance.GamePlayers)
        {
            Run("hold " + Tile(p) + " 1.1");
            // Only the two lovers see the mark; every other player sees the text instead.
            Assert.Equal(p.IsQinglv, Shown(Game + "PageRoot/QingLvShow/GameObject") != null);
            Assert.Equal(!p.IsQinglv, Shown(Game + "PageRoot/QingLvShow/Text") != null);
            Run("click " + Game + "PageRoot/QingLvShow/mask");
        }
        Act(2);
        Until(StandardGamePanel.UIString.langrenOn);
        Act(2, P(1001, 1));
        Until(StandardGamePanel.UIString.nvwuOn);
        Act(2, P(RoleData.lieren));
        FirstDayAfterDeaths(P(RoleData.langren), lover);
        // The seer was paired with the voted-out lover and dies too; the title stays on yiyan, so
        // the hunter targeted at the witch's turn does not shoot.
        Assert.True(seer.IsDead);
        Assert.Equal(StandardGamePanel.UIString.yiyan, Shown(Game + "BackGround/title"));
    }
}
