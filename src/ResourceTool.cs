/*
 * Loads assets from Resources folders by a path with no file extension. A failed load is logged
 * and returns null. The typed loaders go through LoadObject and cast with as, so an asset of the
 * wrong type also gives null, with no log.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 资源加载管理器
/// </summary>
public class ResourceTool
{
    /// <summary>
    /// Resource目录同步加载资源(都要去掉后缀)
    /// </summary>
    /// <param name="resPath"></param>
    public static Object LoadObject(string resPath)
    {
        try
        {
            var go = Resources.Load(resPath);
            // Resources.Load returns null for a missing path; that case is logged with Debug.Log,
            // while exceptions go to Debug.LogError.
            if (go != null)
            {
                return go;
            }
            Debug.Log("Load Object " + resPath + " Fail!");
            return null;
        }
        catch (Exception exception)
        {
            Debug.LogError("Load Object " + resPath + " Fail!Exception = " + exception.Message);
            return null;
        }
        
    }

    /// <summary>
    /// Resource目录异步加载资源
    /// </summary>
    /// <param name="resPath"></param>
    public static Object LoadAsyObject(string resPath)
    {
        try
        {
            // The request's asset is read right after the load starts, so the caller gets an
            // Object rather than a request to wait on.
            var go = Resources.LoadAsync(resPath);
            if (go != null)
            {
                return go.asset;
            }
            Debug.Log("Load Object " + resPath + " Fail!");
            return null;
        }
        catch (Exception exception)
        {
            Debug.LogError("Load Object " + resPath + " Fail!Exception = " + exception.Message);
            return null;
        }
        
    }

    public static TextAsset LoadTextAsset(string resPath)
    {
        var obj = LoadObject(resPath);
        if (obj == null)
        {
            return null;
        }
        return obj as TextAsset;
    }

    public static AudioClip LoadAudio(string resPath)
    {
        var obj = LoadObject(resPath);
        if (obj == null)
        {
            return null;
        }
        return obj as AudioClip;
    }

    public static GameObject LoadGameObject(string resPath)
    {
        var obj = LoadObject(resPath);
        if (obj == null)
        {
            return null;
        }
        return obj as GameObject;
    }
}
