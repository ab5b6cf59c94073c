/*
 * One slot on the lucky wheel that shows a prize's icon and name and switches a highlight child on
 * or off. GetMoneyPanel binds one slot per LuckInfo and reads data to pay the prize.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class LuckItem : UIBaseComponent
    {
        private RawImage icom;
        private Text desc;
        private GameObject m_select;
        public LuckInfo data;

        public override void InitComponent()
        {
            base.InitComponent();
            icom = m_Transform.Find("icon").GetComponent<RawImage>();
            desc = m_Transform.Find("Text").GetComponent<Text>();
            m_select = m_Transform.Find("select").gameObject;
        }

        public void Init(LuckInfo info)
        {
            // A null info leaves the slot and its data as they were.
            if(info == null)
            {
                return;
            }
            data = info;
            icom.texture = TSingleton<TextrueManager>.Instance.GetPlayerIcon(info.Icon,true) ;
            desc.text = info.Name;
        }

        public void Select(bool select)
        {
            m_select.CustomSetActive(select);
        }
    }
}
