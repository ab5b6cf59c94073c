/*
 * Serializable record pairing a name and icon with a count and a Min–Max float range.
 */
using System;
using UnityEngine;

[Serializable]
public class LuckInfo
{
    public string Name;
    public string Icon;
    public int count;
    public float Min;
    public float Max;
}
//运势类
