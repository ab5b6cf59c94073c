/*
 * Entry in the mode list showing a config's name and a selection flag. IsDefault comes from Init,
 * false unless passed, and the selection panel reads it to refuse deleting or modifying that
 * entry. Init clears the name and flag first, so a null config leaves an empty row.
 */
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class ModeItem : UIBaseComponent
    {
        public ModeConfig m_data;
        Text m_modeName;
        GameObject m_selectFlag;
        GameObject m_objDeleteBtn;
        public bool IsDefault;

        public override void InitComponent()
        {
            base.InitComponent();
            m_modeName = m_Transform.Find("Text").GetComponent<Text>();
            m_selectFlag = m_Transform.Find("Select").gameObject;
        }
        public void Init(ModeConfig data,bool isDefault = false)
        {
            IsDefault = isDefault;
            resetIU();
            m_data = data;
            if (m_data != null)
            {
                m_modeName.text = m_data.ModeName;
            }
        }
        public void Select(bool isSelect)
        {
            m_selectFlag.CustomSetActive(isSelect);
        }
        void resetIU()
        {
            m_modeName.text = string.Empty;
            m_selectFlag.CustomSetActive(false);
        }
    }
}
