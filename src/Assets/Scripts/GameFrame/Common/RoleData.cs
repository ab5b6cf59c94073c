/// <summary>
/// 角色Rid（村民1001、长老1010在代码里直接写数字）
/// </summary>
public class RoleData
{
    /// <summary>
    /// These values are RoleCardInfo.Rid and ModeConfigRoleInfo.roleRid values.
    /// </summary>
    public const int langren = 1002;    //狼人
    public const int yuyanjia = 1003;   //预言家
    public const int nvwu = 1004;       //女巫
    public const int lieren = 1005;     //猎人
    public const int aisheng = 1006;    //丘比特
    public const int daozei = 1007;     //盗贼
    public const int shouwei = 1008;    //守卫
    public const int chuidizhe = 1013;  //吹笛者
}
