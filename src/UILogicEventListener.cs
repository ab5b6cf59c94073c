/*
 * A singleton keeps one combined Action<object> delegate per UILogicEventType. Listeners are added
 * or removed per event, and raising an event calls each one in subscription order with an optional
 * parameter. Dispose drops all listeners.
 */
using System;
using System.Collections.Generic;

public enum UILogicEventType
{
    // 停止操作计时器
    StopOperateTimer,
}

public class UILogicEventListener : TSingleton<UILogicEventListener>, IDisposable
{
    private Dictionary<UILogicEventType, Action<object>> m_dicEventListeners = new Dictionary<UILogicEventType, Action<object>>();

    public void Dispose() {
        m_dicEventListeners.Clear();
    }

    public void AddEventListener(UILogicEventType eventID, Action<object> listener) {
        if (m_dicEventListeners.ContainsKey(eventID)) {
            // Delegate += appends, so adding the same listener twice makes it run twice per raise.
            m_dicEventListeners[eventID] += listener;
        }
        else {
            m_dicEventListeners.Add(eventID, listener);
        }
    }

    public void RemoveEventListener(UILogicEventType eventID, Action<object> listener) {
        if (m_dicEventListeners.ContainsKey(eventID)) {
            // Removing the last listener leaves the key mapped to null, which RaiseUIEvent checks
            // for and skips.
            m_dicEventListeners[eventID] -= listener;
        }
    }

    public void RaiseUIEvent(UILogicEventType eventID, object param = null) {
        if (m_dicEventListeners.ContainsKey(eventID) && m_dicEventListeners[eventID] != null) {

            Delegate[] actions = m_dicEventListeners[eventID].GetInvocationList();

            for (int i = 0; i < actions.Length; i++) {
                ((Action<object>)actions[i])(param);
            }
        }
    }
}
