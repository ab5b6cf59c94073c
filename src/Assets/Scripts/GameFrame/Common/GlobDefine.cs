/// <summary>
/// 全局定义
/// </summary>
public static class GlobDefine
{
    //大厅场景
    public const string GameHallScene = "GameHall";
}
