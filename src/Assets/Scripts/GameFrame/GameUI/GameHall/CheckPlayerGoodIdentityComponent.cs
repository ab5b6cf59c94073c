/*
 * Tells whether a role card belongs to a good or a bad player, then runs a stored callback when
 * the player taps the mask to leave. Show stores the callback and sets the label; back invokes it
 * before hiding.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.GameFrame.GameData;
using DG.Tweening;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    /// <summary>
    /// 查看玩家是好人还是坏人
    /// </summary>
    public class CheckPlayerGoodIdentityComponent : UIBaseComponent
    {
        //返回按钮
        private GameObject m_objBackBtn;

        private Text m_roleName;

        Action mcall;

        /// <summary>
        /// 初始化组件
        /// </summary>
        public override void InitComponent()
        {
            base.InitComponent();
            // The prefab starts this page hidden.
            gameObject.CustomSetActive(false);

            m_objBackBtn = m_Transform.Find("mask").gameObject;
            m_roleName = m_Transform.Find("Name").GetComponent<Text>();
        }

        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(m_objBackBtn).OnClick = back;
        }


        private void back(GameObject obj)
        {
            // Invoked without a null check, so it relies on Show having stored a non-null callback
            // before the mask is tapped.
            mcall();
            Hide();
        }

        public void Show(RoleCardInfo role,Action call)
        {
            Appear();
            mcall = call;
            // Only the langren card counts as bad; every other Rid, special roles included, shows
            // 好人.
            setUI(role.Rid != RoleData.langren);
        }

        void setUI(bool isGood)
        {
            if (isGood)
            {
                m_roleName.text = "好人";
            }
            else
            {
                m_roleName.text = "坏人";
               
            }

        }
    }
}
