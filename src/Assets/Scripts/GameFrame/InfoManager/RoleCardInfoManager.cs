/*
 * Loads the role card table from a Resources JSON config into RoleInfoData when the singleton
 * initializes.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RoleCardInfoRes
{
    public List<RoleCardInfo> AllRoleCard = new List<RoleCardInfo>();
}

/// <summary>
/// 角色卡牌表（全局命名空间，调用处没有using）
/// </summary>
public class RoleCardInfoManager : TSingleton<RoleCardInfoManager>
{
    private const string ConfigPath = "Config/RoleCardConfig";

    public RoleCardInfoRes RoleInfoData;

    protected override void Init()
    {
        // A missing config leaves AllRoleCard empty, and lookups by rid then find nothing.
        RoleInfoData = JsonInfoTool.LoadRes<RoleCardInfoRes>(ConfigPath);
    }
}
