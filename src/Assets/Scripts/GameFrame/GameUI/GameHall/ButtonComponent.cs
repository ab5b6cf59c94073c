/*
 * Labels a button and keeps an Index for callers; the Text child is found in InitComponent, so
 * Init must run after it.
 */
using System;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class ButtonComponent : UIBaseComponent
    {
        public int Index;

        private Text m_text;

        public ButtonComponent()
        {

        }

        public override void InitComponent()
        {
            base.InitComponent();
            this.m_text = this.m_Transform.Find("Text").GetComponent<Text>();
        }

        public void Init(string text, int index)
        {
            this.Index = index;
            this.m_text.text = text;
        }
    }
}
