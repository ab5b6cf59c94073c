/*
 * Displays one role card for the daozei choice: its icon, its name in two text fields, and a
 * selection flag that the owning component switches through Select.
 */
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class DaoZeiSelectRoleItem : UIBaseComponent
    {
        public RoleCardInfo  m_data;
        RawImage m_roleImage;
        Text m_roleName;
        GameObject m_selectFlag;
        Text m_roleName2;

        public override void InitComponent()
        {
             base.InitComponent();
            m_roleImage = m_Transform.Find("icon").GetComponent<RawImage>();
            m_roleName = m_Transform.Find("Name/Text").GetComponent<Text>();
            m_selectFlag = m_Transform.Find("select").gameObject;
            m_roleName2 = m_Transform.Find("name").GetComponent<Text>();
        }
        public void Init(RoleCardInfo cardInfo)
        {
            m_data = cardInfo;
            setUI();
        }
        void setUI()
        {
            // Init with null keeps the last card's display; only a real card clears the flag and
            // redraws the name and icon.
            if (m_data == null)
            {
                return;
            }
            m_selectFlag.CustomSetActive(false);
            m_roleName.text = m_data.CardName;
            m_roleName2.text = m_data.CardName;
            m_roleImage.texture = TextrueManager.Instance.GetRoleIcon(m_data.Icon, true);
        }
        public void Select(bool isSelect)
        {
            m_selectFlag.CustomSetActive(isSelect);
        }
    }
}
