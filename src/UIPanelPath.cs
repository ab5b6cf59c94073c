/*
 * Serializable record pairing a panel name with its prefab path.
 */
using System;

/// <summary>
/// 面板名与预制体路径（Resources下，无后缀）
/// </summary>
[Serializable]
public class UIPanelPath
{
    public string PanelName;
    public string PanelPath;
}
