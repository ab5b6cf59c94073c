/*
 * Lazily created generic singleton: the first read of Instance builds a T with new(), and if T
 * derives from TSingleton<T> its Init runs. DestroyInstance runs UnInit and drops the instance, so
 * the next read builds a fresh one with fresh state. Creation has no locking.
 */
using UnityEngine;

/// <summary>
/// 泛型单例
/// </summary>
public class TSingleton<T> where T : class, new()
{
    //单例
    private static T m_instance;

    // 构造函数
    public TSingleton()
    {
    }

    /// <summary>
    /// 属性 Instance
    /// </summary>
    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                CreateInstance();
            }
            return m_instance;
        }
    }

    public static void CreateInstance()
    {
        if (m_instance == null)
        {
            m_instance = new T();
            // Only types derived from TSingleton<T> get Init and UnInit; any other class is just
            // constructed.
            if (m_instance is TSingleton<T>)
            {
                (m_instance as TSingleton<T>).Init();
            }
        }
    }

    public static void DestroyInstance()
    {
        if (m_instance != null)
        {
            TSingleton<T> t = m_instance as TSingleton<T>;
            if (t != null)
            {
                t.UnInit();
            }
            // After this, the next Instance read creates a new T.
            m_instance = null;
        }
    }

    protected virtual void Init()
    {
    }

    protected virtual void UnInit()
    {
    }
}
