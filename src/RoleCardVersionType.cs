/*
 * Serializable enum naming a Standard role-card version and five NewMoon variants.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

[Serializable]
public enum RoleCardVersionType
{
    Standard,
    NewMoon_One,
    NewMoon_Two,
    NewMoon_Three,
    NewMoon_Four,
    NewMoon_Five,
}
