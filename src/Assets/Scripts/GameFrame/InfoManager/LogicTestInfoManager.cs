/*
 * Loads the logic test questions from a Resources JSON config into TestData when the singleton
 * initializes.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TestInfoRes
{
    /// <summary>
    /// Initialized here so a missing config still gives an empty list.
    /// </summary>
    public List<TestInfo> AllTests = new List<TestInfo>();
}

/// <summary>
/// 逻辑测试题，按Order从1开始排列
/// </summary>
public class LogicTestInfoManager : TSingleton<LogicTestInfoManager>
{
    private const string ConfigPath = "Config/LogicTestConfig";

    public TestInfoRes TestData;

    protected override void Init()
    {
        TestData = JsonInfoTool.LoadRes<TestInfoRes>(ConfigPath);
    }
}
