/*
 * Shows one player from the library with photo, name and a selection flag. Clicking the row
 * toggles b_IsSelect, which other code can read. Init always clears the selection before binding
 * new data.
 */
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class GamePlayerItem : UIBaseComponent
    {
        public PlayerLibraryInfo m_data;
        RawImage m_playerImage;
        Text m_playerName;
        GameObject m_selectFlag;
        public bool b_IsSelect;

        public override void InitComponent()
        {
            base.InitComponent();
            m_playerImage = m_Transform.Find("icon").GetComponent<RawImage>();
            m_playerName = m_Transform.Find("Name").GetComponent<Text>();
            m_selectFlag = m_Transform.Find("select").gameObject;
        }
        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(this.gameObject).OnClick = Select;
        }
        public void Init(PlayerLibraryInfo data)
        {
            resetUI();
            m_data = data;
            setUI();
        }
        void setUI()
        {
            // Null data keeps the previous name and photo, though Init has still cleared the
            // selection.
            if (m_data == null)
            {
                return;
            }
            m_playerName.text = m_data.Name;
            m_playerImage.texture = TextrueManager.Instance.GetPlayerIcon(m_data.Photo, true);
        }
        void Select(GameObject obj)
        {
            // Each click flips the state: off, on, off again.
            b_IsSelect = !b_IsSelect;
            m_selectFlag.CustomSetActive(b_IsSelect);
        }
        void resetUI()
        {
            b_IsSelect = false;
            m_selectFlag.CustomSetActive(b_IsSelect);
        }
    }
}
