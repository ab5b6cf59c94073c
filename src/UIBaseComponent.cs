/*
 * Base for UI pieces. Instantiation stores the owning panel, then runs InitComponent and then
 * InitEvent, so subclasses find their children before wiring events. Appear and Hide change the
 * active state only when it differs. Clear delegates to RemoveEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBaseComponent : MonoBehaviour
{
    public Transform m_Transform;
    public RectTransform m_RectTran;
    public UIBasePanel m_BelondPanel;

    public UIBaseComponent()
    {
    }

    public void Instantiation(UIBasePanel panel)
    {
        m_BelondPanel = panel;
        InitComponent();
        InitEvent();
    }

    public virtual void Appear()
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        if (gameObject.activeSelf)
            gameObject.SetActive(false);
    }

    public virtual void Clear()
    {
        RemoveEvent();
    }

    /// <summary>
    /// Subclasses call this first, because their Find calls depend on the m_Transform it sets.
    /// </summary>
    public virtual void InitComponent()
    {
        m_Transform = this.transform;
        m_RectTran = gameObject.GetComponent<RectTransform>();
    }

    public virtual void InitEvent()
    {
    }

    public virtual void RemoveEvent()
    {
    }

}
