/*
 * Holds one built-in icon cell for AddPlayerBox: its preview image, a resource path built from the
 * GameObject's name, and a select marker that the owning dialog switches on and off.
 */
using Assets.Scripts.GameFrame.GameData;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class AddPlayerBoxSystemIconItem : UIBaseComponent
    {
        private GameObject m_selectFlag;

        public string IconPath;

        public RawImage Icon;

        public AddPlayerBoxSystemIconItem()
        {
        }

        public override void InitComponent()
        {
            base.InitComponent();
            this.m_selectFlag = this.m_Transform.Find("select").gameObject;
            Icon = this.m_Transform.Find("icon").GetComponent<RawImage>();
        }

        public void Init(string icon)
        {

            // For a child named systemIcon0 this gives GameUI/RoleCard/systemIcon0.
            IconPath = "GameUI/RoleCard/" + icon;
        }

        public void Select(bool Select)
        {
            this.m_selectFlag.CustomSetActive(Select);
        }
    }
}
