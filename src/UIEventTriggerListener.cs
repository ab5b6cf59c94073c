/*
 * Component that turns pointer click, down and up events into delegate calls, added to an object
 * through Get. Down calls OnClickDown and then OnPress(true); up calls OnClickUp and then
 * OnPress(false); click calls only OnClick. Each delegate receives the object it is attached to.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 点击、按下、抬起事件监听，挂在需要响应的物体上
/// </summary>
public class UIEventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(bool isPress, GameObject go);

    public VoidDelegate OnClick;
    public VoidDelegate OnClickDown;
    public VoidDelegate OnClickUp;
    //按下为true，抬起为false
    public BoolDelegate OnPress;

    /// <summary>
    /// Returns the listener already on the object, or adds one, so there is at most one per object
    /// and repeated calls share its delegates.
    /// </summary>
    public static UIEventTriggerListener Get(GameObject go)
    {
        UIEventTriggerListener listener = go.GetComponent<UIEventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick != null)
        {
            OnClick(gameObject);
        }
    }

    /// <summary>
    /// OnClickDown runs before OnPress, so a handler on both sees the plain event first.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnClickDown != null)
        {
            OnClickDown(gameObject);
        }
        if (OnPress != null)
        {
            OnPress(true, gameObject);
        }
    }

    /// <summary>
    /// A touch delivered as down, up, then click, the order the host's click command uses, fires
    /// OnPress(false) before OnClick.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnClickUp != null)
        {
            OnClickUp(gameObject);
        }
        if (OnPress != null)
        {
            OnPress(false, gameObject);
        }
    }
}
