/*
 * Enumerates the game's states, from GameHall through to ShowWei.
 */
namespace Assets.Scripts.GameFrame.GameData
{
    public enum GameStatues
    {
        GameHall,
        SelectModeConfig,
        SelectPlayer,
        CheckIdentity,
        GameStart,
        Qinglv,
        ShowWei,
    }
}
