/*
 * One row for choosing how many copies of a role card a mode uses. The add and sub buttons change
 * Count, refresh its text, hide the sub button at zero and pass the row to the callback given to
 * Init, so that callback must be set before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.GameFrame.InfoManager;
using System;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class ModeAddRoleItem : UIBaseComponent
    {
        public RoleCardInfo m_data;
        Text m_roleName;
        Text m_count;
        GameObject m_objAddBtn;
        GameObject m_objSubBtn;
        public int Count;

        Action<ModeAddRoleItem> m_update;

        public override void InitComponent()
        {
            base.InitComponent();
            m_objAddBtn = m_Transform.Find("add").gameObject;
            m_objSubBtn = m_Transform.Find("sub").gameObject;
            m_roleName = m_Transform.Find("name").GetComponent<Text>();
            m_count = m_Transform.Find("count").GetComponent<Text>();
        }
        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(this.m_objAddBtn).OnClick = add;
            UIEventTriggerListener.Get(this.m_objSubBtn).OnClick = sub;
        }
        void sub(GameObject obj)
        {
            // Count never goes below zero through sub; e.g. at 1 a click gives 0, hides the sub
            // button and still calls the callback, while a click at 0 does nothing.
            if (Count > 0)
            {
                Count--;
                updateCount();
                m_objSubBtn.CustomSetActive(Count != 0);
                m_update(this);
            }
        }
        void add(GameObject obj)
        {
            // No upper limit is applied here.
            Count++;
            updateCount();
            m_objSubBtn.CustomSetActive(Count != 0);
            m_update(this);
        }
        /// <summary>
        /// count defaults to 0; resetUI clears the previous data and callback before the new ones
        /// are stored.
        /// </summary>
        public void Init(RoleCardInfo cardInfo, Action<ModeAddRoleItem> update,int count =0)
        {
            resetUI();
            m_data = cardInfo;
            m_update = update;
            Count = count;
            setUI();
        }
        void updateCount()
        {
            this.m_count.text = Count.ToString();
        }
        void setUI()
        {
            // With null data the name and count text are not redrawn, although Count was already
            // set.
            if(m_data == null)
            {
                return;
            }
            m_roleName.text = m_data.CardName;
            updateCount();
            m_objSubBtn.CustomSetActive(Count != 0);
            m_objSubBtn.CustomSetActive(Count != 0);
        }
        void resetUI()
        {
            Count = 0;
            m_data = null;
            m_update = null;
        }
    }
}
