using System;
using System.Diagnostics;
using System.Linq;
using Assets.Scripts.GameFrame.GameUI;
using UnityEngine;
using Xunit;

public class LuckyWheelTests : GameTest
{
    const string Open = "click GameHallPanel/root/ButtonRoot/GetMoney", Spin = "click GetMoneyPanel/root/ButtonRoot/sub";
    const string Count = "GetMoneyPanel/root/Text", Message = "MessagePanel/root/content";

    static void SeedFor(int roll)
    {
        int seed = 0;
        for (; ; seed++)
        {
            EngineHost.Seed(seed);
            if (UnityEngine.Random.Range(0, 120) == roll) break;
        }
        EngineHost.Seed(seed);
    }

    // The time lookup's callbacks log from other threads.
    static bool Logged(string line)
    {
        lock (EngineHost.Log) return EngineHost.Log.Contains(line);
    }

    static int[] Lit()
    {
        return Enumerable.Range(0, 12).Where(i => Host.Find("GetMoneyPanel/root/Scroll View/Viewport/Content/palyerItem" + i + "/select").activeSelf).ToArray();
    }

    // Polls (real time) for the time server's answer to the hall's lookup.
    static void WaitForTime()
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (GameSetting.CurSureTime == default(DateTime) && clock.ElapsedMilliseconds < 5000) System.Threading.Thread.Sleep(20);
        Assert.NotEqual(default(DateTime), GameSetting.CurSureTime);
    }

    [Fact]
    public void SpinLightsSlotsInTurnAndPaysTheDiamondSlotOfTheRoll()
    {
        Run(Open);
        Assert.Equal("剩余50次", Shown(Count));
        SeedFor(119); // the last band, 119..119: 100钻石
        Run(Spin);
        Assert.Equal("剩余49次", Shown(Count));
        int lit = 0, steps = 0;
        for (int f = 0; f < 400 && Shown(Message) == null; f++)
        {
            int[] on = Lit();
            Assert.Single(on);
            if (on[0] != lit)
            {
                Assert.Equal((lit + 1) % 12, on[0]);
                lit = on[0];
                steps++;
            }
            Run("wait 0.05");
        }
        Assert.Equal(new[] { 11 }, Lit());
        Assert.True(steps > 23);
        Assert.Equal("恭喜获得100钻石", Shown(Message));
        Run("click MessagePanel/mask", "click GetMoneyPanel/root/back");
        Assert.Equal("200", Shown("GameHallPanel/root/BackGround/GameObject/Text"));
        Assert.Empty(EngineHost.Exceptions);
        Run("quit");
        Restart();
        Assert.Equal("200", Shown("GameHallPanel/root/BackGround/GameObject/Text"));
    }

    [Fact]
    public void AdSlotAsksForAnAdAndSpinningIsAllowedAgain()
    {
        Run(Open);
        SeedFor(35); // first roll of the ad band 35..49
        Run(Spin, Spin); // the second press falls in the spin and is ignored
        Assert.Equal("剩余49次", Shown(Count));
        Run("wait 10");
        Assert.Equal(new[] { 2 }, Lit());
        Assert.True(Logged("Android call: ShowInterstitialAd"));
        Assert.Null(Shown(Message));
        Assert.Equal(100, GameSetting.Zuanshi);
        Run(Spin);
        Assert.Equal("剩余48次", Shown(Count));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void NoSpinsLeftSaysComeBackTomorrow()
    {
        WaitForTime();
        GameSetting.LastTime = GameSetting.CurSureTime;
        GameSetting.GetLuckCount = 0;
        Run(Open, Spin);
        Assert.Equal("今日免费次数用完了，请明日再来！", Shown(Message));
        Assert.Equal("剩余0次", Shown(Count));
    }

    [Fact]
    public void DailyRefillNeedsAWholeDayByTheTimeServer()
    {
        WaitForTime();
        GameSetting.GetLuckCount = 0;
        GameSetting.LastTime = GameSetting.CurSureTime.AddHours(-25);
        Run(Open);
        Assert.Equal("剩余50次", Shown(Count));
    }
}
