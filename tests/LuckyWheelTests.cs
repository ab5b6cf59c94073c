/*
 * Drives the lucky-wheel panel through the GameTest host's scripted commands and checks several
 * behaviours: the spin counter, the one-slot-at-a-time lighting, payouts, the ad slot, the refund
 * when leaving mid-spin, the daily refill and the handling of a bad time-server reply. Spin
 * outcomes are made repeatable by seeding Unity's random generator with SeedFor just before the
 * spin press. Tests that depend on the date first wait until GameSetting.CurSureTime has been
 * filled in by the hall's background time lookup.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Assets.Scripts.GameFrame.GameUI;
using UnityEngine;
using Xunit;

public class LuckyWheelTests : GameTest
{
    const string Open = "click GameHallPanel/root/ButtonRoot/GetMoney", Spin = "click GetMoneyPanel/root/ButtonRoot/sub";
    const string Count = "GetMoneyPanel/root/Text", Message = "MessagePanel/root/content";

    /// <summary>
    /// Tries seeds from 0 upward until the first Range(0, 120) draw equals roll, so roll must be
    /// 0..119 or the loop never ends.
    /// </summary>
    static void SeedFor(int roll)
    {
        int seed = 0;
        for (; ; seed++)
        {
            EngineHost.Seed(seed);
            if (UnityEngine.Random.Range(0, 120) == roll) break;
        }
        // Seeding again is needed because the probe consumed the draw; the spin's own draw then
        // repeats roll.
        EngineHost.Seed(seed);
    }

    // The time lookup's callbacks log from other threads.
    static bool Logged(string line)
    {
        lock (EngineHost.Log) return EngineHost.Log.Contains(line);
    }

    static int[] Lit()
    {
        // Returns the indexes of the twelve slots whose select highlight is active; a correctly
        // turning wheel has exactly one.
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
        // lit starts at slot 0 and every change must be to the next slot mod 12, so steps counts
        // advances; ending on 11 means steps is 11 mod 12, so steps > 23 forces at least 35, i.e.
        // two full turns first.
        int lit = 0, steps = 0;
        // Stops when the result message appears or after 400 waits of 0.05 s.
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
        // The hall shows 200 diamonds: 100 before the spin plus the 100 won; the restart below
        // checks that it was saved.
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
        // Ten seconds is enough for the spin to stop on slot 2, the ad slot.
        Run("wait 10");
        Assert.Equal(new[] { 2 }, Lit());
        Assert.True(Logged("Android call: ShowInterstitialAd"));
        // The ad slot shows no message and pays nothing, leaving the diamonds at 100.
        Assert.Null(Shown(Message));
        Assert.Equal(100, GameSetting.Zuanshi);
        Run(Spin);
        Assert.Equal("剩余48次", Shown(Count));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LeavingWhileTheWheelTurnsGivesTheSpinBack()
    {
        // Leaving one second into the spin and reopening must show the full 50 again.
        Run(Open, Spin, "wait 1", "click GetMoneyPanel/root/back", Open);
        Assert.Equal("剩余50次", Shown(Count));
    }

    [Fact]
    public void NoSpinsLeftSaysComeBackTomorrow()
    {
        WaitForTime();
        // A last refill equal to the server's current time means today's refill is used, so a
        // count of 0 stays 0.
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
        // Twenty-five hours exceeds a whole day, so even a count of 0 refills to 50.
        GameSetting.LastTime = GameSetting.CurSureTime.AddHours(-25);
        Run(Open);
        Assert.Equal("剩余50次", Shown(Count));
    }

    [Fact]
    public void TheLastRefillIsReadBackUnderAnotherCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            WaitForTime();
            Run(Open, Spin, "quit");
            // th-TH defaults to the Thai Buddhist calendar; a count of 49 means the refill time
            // saved under en-US was read back as today instead of triggering a refill.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            Restart();
            WaitForTime();
            Run(Open);
            Assert.Equal("剩余49次", Shown(Count));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void AnUnreadableTimeReplyIsIgnored()
    {
        // A daytime server on another loopback address that answers with no date.
        TcpListener listener = new TcpListener(IPAddress.Parse("127.0.0.2"), 13);
        listener.Start();
        try
        {
            WaitForTime();
            System.Threading.Thread.Sleep(200);
            // The time already known; the bad reply must not replace it.
            DateTime known = GameSetting.CurSureTime;
            // Served from another thread: a loopback connect may complete at once and read the
            // reply on the thread that opens the wheel.
            System.Threading.Tasks.Task serve = System.Threading.Tasks.Task.Run(() =>
            {
                // Answers up to two connections, each with text that holds no date.
                for (int i = 0; i < 2; i++)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        byte[] reply = Encoding.ASCII.GetBytes("1 no date here");
                        client.GetStream().Write(reply, 0, reply.Length);
                    }
                }
            });
            Environment.SetEnvironmentVariable("TIME_SERVER", "127.0.0.2");
            Run(Open);
            // Fails if two connections do not arrive within five seconds.
            Assert.True(serve.Wait(5000));
            System.Threading.Thread.Sleep(500);
            Assert.Equal(known, GameSetting.CurSureTime);
            Assert.Equal("剩余50次", Shown(Count));
        }
        finally
        {
            listener.Stop();
        }
    }
}
