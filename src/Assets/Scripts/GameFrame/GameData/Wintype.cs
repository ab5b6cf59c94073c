/*
 * Four WinType values, each naming a condition under which the game ends.
 */
namespace Assets.Scripts.GameFrame.GameData
{
    public enum WinType
    {
        //狼游戏结束条件
        langren,
        //人游戏结束条件
        renlang,
        //神游戏结束条件
        haoren,
        //屠边游戏结束条件
        cuidizhe
    }
}
