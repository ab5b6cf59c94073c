/*
 * Loads the prize wheel cells from a Resources JSON config into LuckData when the singleton
 * initializes.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LuckInfoRes
{
    /// <summary>
    /// Initialized here so a missing config still gives an empty list.
    /// </summary>
    public List<LuckInfo> AllLucks = new List<LuckInfo>();
}

/// <summary>
/// 夺宝转盘的12个格子，Min..Max为0..119中的随机数段，count为0是广告格
/// </summary>
public class LuckInfoManager : TSingleton<LuckInfoManager>
{
    private const string ConfigPath = "Config/LuckConfig";

    public LuckInfoRes LuckData;

    protected override void Init()
    {
        LuckData = JsonInfoTool.LoadRes<LuckInfoRes>(ConfigPath);
    }
}
