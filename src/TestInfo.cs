/*
 * Serializable entry holding an Order, Content and desc text, plus anser and AnserCount integers.
 */
using System;
using UnityEngine;

[Serializable]
public class TestInfo
{
    public int Order;

    public string Content;
    public string desc;
    public int anser;
    public int AnserCount;
}
