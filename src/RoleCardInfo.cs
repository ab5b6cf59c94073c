/*
 * Serializable role card fields as read from the role card config.
 */
using System;

/// <summary>
/// 角色卡牌，CardVersion为RoleCardVersionType的名字
/// </summary>
[Serializable]
public class RoleCardInfo
{
    public int Rid;
    public string CardName;
    public string Icon;
    public string CardVersion;
    public string SimpleDesc;
    public string DetailDesc;
}
