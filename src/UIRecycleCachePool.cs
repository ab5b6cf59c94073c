/*
 * Hands out list items built from one template GameObject, and keeps the template itself hidden.
 * GetItem reuses the oldest recycled item or clones the template under the same parent. It then
 * puts the item last in sibling order and adds it to AllShowItemList. RecycleItem hides an item
 * and queues it for reuse, and RecycleAllItem does that for every shown item.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 列表项缓存池：模板隐藏，取项时复用回收的或在模板旁克隆一个
/// </summary>
public class UIRecycleCachePool<T> where T : UIBaseComponent
{
    private GameObject m_template;
    private List<T> m_cacheList = new List<T>();

    //显示中的项，按显示顺序
    public List<T> AllShowItemList = new List<T>();

    public UIRecycleCachePool(GameObject template)
    {
        m_template = template;
        m_template.SetActive(false);
    }

    public T GetItem()
    {
        T item;
        if (m_cacheList.Count > 0)
        {
            item = m_cacheList[0];
            m_cacheList.RemoveAt(0);
            item.gameObject.SetActive(true);
        }
        else
        {
            GameObject go = Object.Instantiate(m_template, m_template.transform.parent);
            go.SetActive(true);
            item = go.GetComponent<T>();
            if (item == null)
            {
                item = go.AddComponent<T>();
            }
        }
        item.transform.SetAsLastSibling();
        AllShowItemList.Add(item);
        return item;
    }

    public void RecycleItem(T item)
    {
        item.gameObject.SetActive(false);
        AllShowItemList.Remove(item);
        if (!m_cacheList.Contains(item))
        {
            m_cacheList.Add(item);
        }
    }

    public void RecycleAllItem()
    {
        // Loops over a copy because RecycleItem removes each item from AllShowItemList.
        List<T> items = new List<T>(AllShowItemList);
        for (int i = 0; i < items.Count; i++)
        {
            RecycleItem(items[i]);
        }
    }
}
