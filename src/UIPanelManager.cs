/*
 * Creates each panel type once from a prefab path and caches it under its type name. Shown panels
 * are kept in a list used as a stack, with the top panel last. ShowPanel moves a panel to the top
 * and can hide the one below it. HidePanel pops the top panel and shows the one below again if it
 * was hidden. Destroyed panels, for example after a scene load, are dropped from both the cache
 * and the stack when they are next met, so the next ShowPanel creates them again.
 */
using System.Collections.Generic;
using Assets.Scripts.GameFrame.GameUI.GameHall;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 面板管理器：每个面板只创建一次，显示中的面板按顺序放在栈里，最后一个在最上面。
/// </summary>
public class UIPanelManager : TSingleton<UIPanelManager>
{
    private const string PanelConfigPath = "Config/UIPanelConfig";

    //面板名 -> 预制体路径
    private Dictionary<string, string> m_panelPaths = new Dictionary<string, string>();
    //已创建的面板
    private Dictionary<string, UIBasePanel> m_panels = new Dictionary<string, UIBasePanel>();
    //面板栈
    private List<UIBasePanel> m_panelQueue = new List<UIBasePanel>();

    protected override void Init()
    {
        TextAsset text = ResourceTool.LoadTextAsset(PanelConfigPath);
        // The panel paths must exist in Resources, since text is read directly.
        UIPanelConfig config = JsonUtility.FromJson<UIPanelConfig>(text.text);
        for (int i = 0; i < config.PanelPaths.Count; i++)
        {
            // A name listed twice keeps its last path.
            m_panelPaths[config.PanelPaths[i].PanelName] = config.PanelPaths[i].PanelPath;
        }
    }

    protected override void UnInit()
    {
        RemoveAllPanel();
    }

    /// <summary>
    /// 显示面板，hideLast隐藏当前最上面的面板（弹窗传false，下面的界面保持可见）
    /// </summary>
    public T ShowPanel<T>(bool hideLast = false, bool needBack = false) where T : UIBasePanel
    {
        T panel = GetPanel<T>();
        if (panel == null)
        {
            panel = createPanel<T>();
            if (panel == null)
            {
                return null;
            }
        }
        UIBasePanel last = topPanel();
        // Nothing is hidden when the requested panel is already on top, so showing the top panel
        // again never hides it.
        if (hideLast && last != null && last != panel)
        {
            last.Hide();
        }
        panel.isNeedBack = needBack;
        // Removing before adding moves a panel that is already stacked to the top instead of
        // listing it twice.
        m_panelQueue.Remove(panel);
        m_panelQueue.Add(panel);
        // Moving the panel last among its siblings draws it above panels shown earlier.
        panel.transform.SetAsLastSibling();
        panel.Appear();
        return panel;
    }

    public T GetPanel<T>() where T : UIBasePanel
    {
        string name = typeof(T).Name;
        UIBasePanel panel;
        if (!m_panels.TryGetValue(name, out panel))
        {
            return null;
        }
        // 已被销毁（如切换场景）的面板当作没有
        if (panel == null)
        {
            m_panels.Remove(name);
            return null;
        }
        return panel as T;
    }

    /// <summary>
    /// 关闭最上面的面板，下面的面板如果被隐藏了就重新显示
    /// </summary>
    public void HidePanel()
    {
        if (m_panelQueue.Count == 0)
        {
            return;
        }
        UIBasePanel top = m_panelQueue[m_panelQueue.Count - 1];
        m_panelQueue.RemoveAt(m_panelQueue.Count - 1);
        if (top != null)
        {
            top.Hide();
        }
        UIBasePanel under = topPanel();
        // Only a hidden panel is shown again. Example: ShowPanel<A>() then ShowPanel<B>(true)
        // hides A and leaves [A, B]; HidePanel hides B, finds A inactive and calls Appear on it. A
        // popup shown with hideLast false stays open underneath, so the panel below it needs no
        // Appear.
        if (under != null && !under.gameObject.activeSelf)
        {
            under.Appear();
        }
    }

    public void ClearPanelQueue()
    {
        // Panels are hidden from the top down before the stack is emptied.
        for (int i = m_panelQueue.Count - 1; i >= 0; i--)
        {
            if (m_panelQueue[i] != null)
            {
                m_panelQueue[i].Hide();
            }
        }
        m_panelQueue.Clear();
    }

    public void RemoveAllPanel()
    {
        foreach (UIBasePanel panel in m_panels.Values)
        {
            if (panel != null)
            {
                Object.Destroy(panel.gameObject);
            }
        }
        m_panels.Clear();
        m_panelQueue.Clear();
    }

    public static void ShowDialogue(string text)
    {
        // The message panel opens as a popup (hideLast false), so the panel under it stays
        // visible.
        Instance.ShowPanel<MessagePanel>(false, false).Show(text, true);
    }

    private UIBasePanel topPanel()
    {
        // 去掉已销毁的面板
        m_panelQueue.RemoveAll(x => x == null);
        return m_panelQueue.Count > 0 ? m_panelQueue[m_panelQueue.Count - 1] : null;
    }

    private T createPanel<T>() where T : UIBasePanel
    {
        string name = typeof(T).Name;
        string path;
        if (!m_panelPaths.TryGetValue(name, out path))
        {
            Debug.LogError("No panel path for " + name);
            return null;
        }
        GameObject prefab = ResourceTool.LoadGameObject(path);
        if (prefab == null)
        {
            return null;
        }
        GameObject go = Object.Instantiate(prefab);
        go.name = name;
        // The panel script is added at runtime, not taken from the prefab. The object and panel
        // are named after the type, which is the key GetPanel looks up.
        T panel = go.AddComponent<T>();
        panel.Name = name;
        panel.Instantiation(panel);
        m_panels[name] = panel;
        return panel;
    }
}
