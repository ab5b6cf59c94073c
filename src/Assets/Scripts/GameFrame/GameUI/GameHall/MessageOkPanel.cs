/*
 * A message box with a variable row of buttons: Show takes parallel lists of labels and actions
 * and builds one pooled button per label, tagged with its index. A click runs the action at that
 * index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class MessageOkPanel : UIBasePanel
    {
        private GameObject m_obBtn;
        private Text m_message;
        private List<Action> m_callBacks;
        private UIRecycleCachePool<ButtonComponent> m_buttonList;

        public override void InitComponent()
        {
            base.InitComponent();
            m_obBtn = m_Transform.Find("root/ButtonRoot/Btn").gameObject;
            m_buttonList = new UIRecycleCachePool<ButtonComponent>(m_obBtn);
            m_message = m_Transform.Find("root/content").GetComponent<Text>();
        }

        public void Show(string message, List<string> btns, List<Action> callBacks)
        {
            // Returns the previous call's buttons to the pool first, so the new set replaces them.
            m_buttonList.RecycleAllItem();
            m_callBacks = callBacks;
            for (int i = 0; i < btns.Count; i++)
            {
                ButtonComponent component = m_buttonList.GetItem();
                component.Instantiation(m_BelondPanel);
                component.Init(btns[i], i);
                UIEventTriggerListener.Get(component.gameObject).OnClick = clickButton;
            }
            m_message.text = message;
        }

        private void clickButton(GameObject obj)
        {
            ButtonComponent component = obj.GetComponent<ButtonComponent>();
            // callBacks must hold at least as many entries as btns, and the panel does not close
            // itself on a click, so the action has to.
            Action callback = m_callBacks[component.Index];
            callback();
        }
    }
}
