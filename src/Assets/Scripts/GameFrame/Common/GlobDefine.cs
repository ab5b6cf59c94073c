/// <summary>
/// 全局定义
/// </summary>
public class GlobDefine
{
    //大厅场景
    public const string GameHallScene = "GameHall";
}
