/*
 * Checks that a fresh start lands on the hall with counts 100 and 50, the version text and a
 * non-empty tip.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartReachesTheHall()
    {
        Assert.Equal("100", Shown("GameHallPanel/root/BackGround/GameObject/Text"));
        Assert.Equal("50", Shown("GameHallPanel/root/StandardWolfSkill/GameObject/Text"));
        Assert.Equal("2.5", Shown("GameHallPanel/root/BackGround/GameIcon/banben"));
        Assert.False(string.IsNullOrEmpty(Shown("GameHallPanel/root/BackGround/Image/lang/Image/Text")));
    }
}
