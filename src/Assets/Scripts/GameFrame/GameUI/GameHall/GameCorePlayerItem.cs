/*
 * Shows one seated player during a game, by default with name, photo and order. ShowRole can
 * switch the same slots to the player's role card and back. ShowTimer fills the timer image, and
 * Init empties it before binding new data.
 */
using Assets.Scripts.GameFrame.GameData;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class GameCorePlayerItem : UIBaseComponent
    {
        RawImage m_playerImage;
        Text m_playerName;
        public GamePlayerData m_data;
        Text m_order;
        Image m_timer;

        public override void InitComponent()
        {
            base.InitComponent();
            m_playerImage = m_Transform.Find("icon").GetComponent<RawImage>();
            m_playerName = m_Transform.Find("name/Text").GetComponent<Text>();
            m_order =   m_Transform.Find("Order/order").GetComponent<Text>();
            m_timer = m_Transform.Find("timer").GetComponent<Image>();
        }
        public override void InitEvent()
        {
            base.InitEvent();
        }
        public void Init(GamePlayerData data)
        {
            resetUI();
            m_data = data;
            setUI();
        }
        /// <summary>
        /// progress goes straight to fillAmount, which Unity keeps between 0 and 1; 0.5 fills half
        /// the image.
        /// </summary>
        public void ShowTimer(float progress)
        {
            m_timer.fillAmount = progress;
        }
        /// <summary>
        /// ShowRole(false) redraws the player view; the order text stays as setUI left it in both
        /// views, since setRoleUI does not touch it.
        /// </summary>
        public void ShowRole(bool isShow)
        {
            if (isShow)
            {
                setRoleUI();
            }
            else
            {
                setUI();
            }
        }

        void setUI()
        {
            // With no data the previous display stays.
            if(m_data == null)
            {
                return;
            }
            m_playerName.text = m_data.PlayerInfo.Name;
            m_playerImage.texture = TextrueManager.Instance.GetPlayerIcon(m_data.PlayerInfo.Photo, true);
            m_order.text = m_data.Order.ToString();
        }
        void setRoleUI()
        {
            if (m_data == null)
            {
                return;
            }
            m_playerName.text = m_data.RoleInfo.CardName;
            m_playerImage.texture = TextrueManager.Instance.GetRoleIcon(m_data.RoleInfo.Icon, true);
        }
        void resetUI()
        {
            m_timer.fillAmount = 0.0f;
        }
    }
}
