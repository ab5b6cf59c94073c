/*
 * Small extensions: bool and int conversions, a null-tolerant SetActive, a transform reset, a list
 * emptiness check and a find-then-get component lookup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class ValueExtension
{
    public static int ToInt(this bool b)
    {
        return b ? 1 : 0;
    }

    /// <summary>
    /// Only 1 maps to true; 2 or -1 give false, unlike GameSetting.IsShare, where any non-zero
    /// value reads true.
    /// </summary>
    public static bool ToBool(this int i)
    {
        return i == 1;
    }
}

public static class GameObjectExtension
{
    /// <summary>
    /// A null object is ignored, and SetActive is called only when the state actually changes.
    /// </summary>
    public static void CustomSetActive(this GameObject obj, bool bActive)
    {
        if (obj != null && obj.activeSelf != bActive)
            obj.SetActive(bActive);
    }

    public static void ResetTransform(this Transform t)
    {
        if (t != null)
        {
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Can be called on a null list, as extension methods allow, and returns true for null as well
    /// as for zero items.
    /// </summary>
    public static bool IsNullOrEmpty(this IList list)
    {
        if (list == null || list.Count == 0)
            return true;
        return false;
    }


    /// <summary>
    /// 查找component
    /// </summary>
    public static T FindAndGetComponent<T>(this Transform t, string strPath, bool bCreateIfNotExist = false) where T : Component
    {
        // Returns null when the path is not found, even with bCreateIfNotExist set; a component is
        // added only to a child that exists.
        T component = null;
        Transform tempTransform = t.Find(strPath);
        if (tempTransform != null)
        {
            component = tempTransform.GetComponent<T>();
            if (component == null && bCreateIfNotExist)
                component = tempTransform.gameObject.AddComponent<T>();
        }

        return component;
    }

}
