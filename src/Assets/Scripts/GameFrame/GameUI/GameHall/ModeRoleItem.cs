/*
 * Shows one role card with its icon, its name and how many copies are used, plus a selection flag
 * that is cleared whenever the card is drawn. UpdateCount changes only the number, leaving icon
 * and name as they are.
 */
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class ModeRoleItem:UIBaseComponent
    {
        public RoleCardInfo m_data;
        RawImage m_roleImage;
        Text m_roleName;
        Text m_roleCount;
        GameObject m_selectFlag;
        public int Count;

        public override void InitComponent()
        {
             base.InitComponent();
            m_roleImage = m_Transform.Find("icon").GetComponent<RawImage>();
            m_roleName = m_Transform.Find("Name/Text").GetComponent<Text>();
            m_selectFlag = m_Transform.Find("select").gameObject;
            m_roleCount = m_Transform.Find("Count/Text").GetComponent<Text>();
        }
         public void Init(RoleCardInfo cardInfo, int count)
        {
            m_data = cardInfo;
            Count = count;
            setUI();
        }
        void setUI()
        {
            // With null data nothing is redrawn, so the row keeps showing its previous card and
            // count even though Count was changed.
            if (m_data == null)
            {
                return;
            }
            m_selectFlag.CustomSetActive(false);
            m_roleName.text = m_data.CardName;
            m_roleCount.text = Count.ToString();
            m_roleImage.texture = TextrueManager.Instance.GetRoleIcon(m_data.Icon, true);
        }
        public void UpdateCount(int count)
        {
            Count = count;
            m_roleCount.text = Count.ToString();
        }
    }
}
