/*
 * Name-only entry for a player library list with a selection flag. Init clears the name and
 * selection first, so binding null leaves an empty, unselected row. Clicks toggle b_IsSelect,
 * while the public Select(bool) sets it directly so other code can select or clear rows.
 */
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class GamePlayerLibraryItem : UIBaseComponent
    {
        public PlayerLibraryInfo m_data;
        Text m_playerName;
        GameObject m_selectFlag;
        public bool b_IsSelect;

        public override void InitComponent()
        {
            base.InitComponent();
            m_playerName = m_Transform.Find("Text").GetComponent<Text>();
            m_selectFlag = m_Transform.Find("select").gameObject;
        }
        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(this.gameObject).OnClick = Select;
        }
        public void Init(PlayerLibraryInfo data)
        {
            resetIU();
            m_data = data;
            if (m_data != null)
            {
                m_playerName.text = m_data.Name;
            }
        }
        /// <summary>
        /// Click handler; two clicks bring the row back to unselected.
        /// </summary>
        void Select(GameObject obj)
        {
            b_IsSelect = !b_IsSelect;
            m_selectFlag.CustomSetActive(b_IsSelect);
        }
        public void Select(bool select)
        {
            b_IsSelect = select;
            m_selectFlag.CustomSetActive(b_IsSelect);
        }
        void resetIU()
        {
            b_IsSelect = false;
            m_playerName.text = string.Empty;
            m_selectFlag.CustomSetActive(b_IsSelect);
        }
    }
}
