/*
 * Walks the logic quiz panel: moving forward past the saved progress, checking answers, wrapping
 * around, and the answer and help buttons. Commands are strings fed to Run, and the results are
 * read through Shown, Ticked and the engine log. Progress is saved in GameSetting.TestProgress and
 * decides which question opens first.
 */
using System.IO;
using Assets.Scripts.GameFrame.GameUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LogicQuizTests : GameTest
{
    const string Open = "click GameHallPanel/root/ButtonRoot/Test", Next = "click LogicTestPanel/root/ButtonRoot/down";
    const string Title = "LogicTestPanel/root/BackGround/frameo3/title", Message = "MessagePanel/root/content";
    const string Content = "LogicTestPanel/root/Scroll View/Viewport/content", Close = "click MessagePanel/mask";

    /// <summary>
    /// Builds a toggle command for one answer. It ticks by default, and "off" clears it.
    /// </summary>
    static string Tick(string answer, string on = "on")
    {
        return "toggle LogicTestPanel/root/AnswerRoot/" + answer + " " + on;
    }

    // The time lookup's callbacks log from other threads.
    static bool Logged(string line)
    {
        lock (EngineHost.Log) return EngineHost.Log.Contains(line);
    }

    /// <summary>
    /// Find throws a NullReferenceException here if the answer object is absent.
    /// </summary>
    static bool Ticked(string answer)
    {
        return Host.Find("LogicTestPanel/root/AnswerRoot/" + answer).GetComponent<Toggle>().isOn;
    }

    [Fact]
    public void NextNeedsTheRightAnswerPastTheProgressAndSavesIt()
    {
        Run(Open);
        Assert.Equal("第1题（共4题）", Shown(Title));
        Run(Next); // up to the progress: passed without answering
        Assert.Equal("第2题（共4题）", Shown(Title));
        Run(Next);
        Assert.Equal("请选择答案", Shown(Message));
        // A wrong tick is refused, and the question stays put.
        Run(Close, Tick("a"), Next);
        Assert.Equal("答案错误", Shown(Message));
        Assert.Equal("第2题（共4题）", Shown(Title));
        Run(Close, Tick("a", "off"), Tick("c"), Next);
        Assert.Equal("第3题（共4题）", Shown(Title));
        // The next question opens with no answer ticked.
        Assert.False(Ticked("c"));
        Run("click LogicTestPanel/root/back", Open);
        Assert.Equal("第2题（共4题）", Shown(Title));
        // Answering question 2 correctly raises TestProgress to 2, so reopening starts there.
        Assert.Equal(2, GameSetting.TestProgress);
    }

    [Fact]
    public void LastQuestionWrapsToFirstAndPreviousGoesBack()
    {
        // Passes question 1 and answers c to questions 2 and 3 to reach question 4.
        Run(Open, Next, Tick("c"), Next, Tick("c"), Next);
        Assert.Equal("第4题（共4题）", Shown(Title));
        Assert.Null(Shown("LogicTestPanel/root/AnswerRoot/d")); // three answers
        Run(Next);
        Assert.Equal("请选择答案", Shown(Message));
        Run(Close, Tick("b"), Next);
        Assert.Equal("第1题（共4题）", Shown(Title));
        // The back arrow is hidden on the first question.
        Assert.Null(Shown("LogicTestPanel/root/ButtonRoot/up"));
        Run(Next, Next, Next, Next); // all answered now: passed and wrapped without answering
        Assert.Equal("第1题（共4题）", Shown(Title));
        // Two Nexts reach question 3, and "up" returns to question 2 without any message.
        Run(Next, Next, "click LogicTestPanel/root/ButtonRoot/up");
        Assert.Equal("第2题（共4题）", Shown(Title));
        Assert.Null(Shown(Message));
    }

    [Fact]
    public void AnswerShowsTheExplanationTickedAndAsksForAnAd()
    {
        Run(Open);
        string question = Shown(Content);
        // The answer button swaps in the explanation, ticks the right answer and asks Android for
        // an interstitial ad.
        Run("click LogicTestPanel/root/answer");
        Assert.StartsWith("若乙是狼人", Shown(Content));
        Assert.Equal("题目", Shown("LogicTestPanel/root/answer/Text"));
        Assert.True(Ticked("b") && !Ticked("a") && !Ticked("c") && !Ticked("d"));
        Assert.True(Logged("Android call: ShowInterstitialAd"));
        // Pressing the button again restores the question text and its label.
        Run("wait 0.1", "click LogicTestPanel/root/answer");
        Assert.Equal(question, Shown(Content));
        Assert.Equal("答案", Shown("LogicTestPanel/root/answer/Text"));
        // The no-ad answer finds no handler until the wheel has set one (logged, as Unity does).
        Assert.All(EngineHost.Exceptions, e => Assert.Contains("OnNoAd", e.StackTrace));
    }

    [Fact]
    public void HelpSharesAScreenshot()
    {
        // The short wait lets the screenshot be written before the file check.
        Run(Open, "click LogicTestPanel/root/help", "wait 0.1");
        Assert.True(File.Exists(Path.Combine(DataPath, "Gameshare.png")));
        // The share call is answered with Cancel and logged with the share text.
        Assert.True(Logged("ShareSDK ShowPlatformList: Cancel 这题好难啊，智商不够用了，快来助我一臂之力吧。"));
        Assert.Empty(EngineHost.Exceptions);
    }
}
