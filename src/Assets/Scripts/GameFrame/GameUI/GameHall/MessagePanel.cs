/*
 * A modal text message: Show sets the text and can play an open sound. Tapping the mask closes the
 * top panel, and a close sound plays only if Show played the open one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class MessagePanel : UIBasePanel
    {
        private Text m_content;
        private GameObject m_objBackBtn;
        private bool b_iSound;

        private string pop = "openBox";
        private string close = "closeBox";


        public void Show(string message,bool isSound = false)
        {
            m_content.text = message;
            // Remembered so Hide can pair the close sound with the open sound.
            b_iSound = isSound;
            if(isSound)
            {
                TSingleton<AudioManager>.Instance.PlaySound(pop);
            }
        }

        public override void Hide()
        {
            base.Hide();
            if (b_iSound)
            {
                TSingleton<AudioManager>.Instance.PlaySound(close);
            }
        }

        public override void InitComponent()
        {
            base.InitComponent();
            m_content = m_Transform.Find("root/content").GetComponent<Text>();
            m_objBackBtn = m_Transform.Find("mask").gameObject;
        }

        public override void InitEvent()
        {
            base.InitEvent();
            // The mask behind the box acts as the close button and hides whichever panel the
            // manager has on top.
            UIEventTriggerListener.Get(m_objBackBtn).OnClick = back;
        }

        private void back(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }
    }
}
