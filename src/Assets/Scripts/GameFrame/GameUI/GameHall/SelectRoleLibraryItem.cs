/*
 * One role-card cell in a picker list. Init stores the card and shows its name and icon with the
 * selection flag hidden, and Select turns the highlight on or off later.
 */
using Assets.Scripts.GameFrame;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class SelectRoleLibraryItem : UIBaseComponent
    {
        private RawImage m_roleImage;
        private Text m_roleName;
        private GameObject m_selectFlag;
        public RoleCardInfo m_data;
        public SelectRoleLibraryItem()
        { }

        public override void InitComponent()
        {
            base.InitComponent();
            m_roleImage = m_Transform.Find("icon").GetComponent<RawImage>();
            m_roleName = m_Transform.Find("Name/Text").GetComponent<Text>();
            m_selectFlag = m_Transform.Find("select").gameObject;
        }
       
        public void Init(RoleCardInfo cardInfo)
        {            
            m_data = cardInfo;
            setUI();
           
        }
        void setUI()
        {
            // With null data the cell keeps whatever it showed before, including its selection
            // flag.
            if (m_data == null)
            {
                return;
            }
            m_selectFlag.CustomSetActive(false);
            m_roleName.text = m_data.CardName;
            // The texture is looked up by the card's Icon value through TextrueManager.
            m_roleImage.texture = TSingleton<TextrueManager>.Instance.GetRoleIcon(m_data.Icon);
        }        
        public void Select(bool isSelect)
        {
            m_selectFlag.CustomSetActive(isSelect);            
        }
    }
}
