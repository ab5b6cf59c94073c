/*
 * One seat cell in a standard game. It shows a player's name, photo and seat order, plus role text
 * when the prefab has a role label. The flag methods write into the shared GamePlayerData held in
 * m_data, and some also toggle a matching marker. Init must run before any of them, because they
 * dereference m_data.
 */
using Assets.Scripts.GameFrame.GameData;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class StandardGameCorePlayerItem : UIBaseComponent
    {
        private RawImage m_playerImage;
        private Text m_playerName;
        private Text m_order;
        private Text m_role;
        private Image m_timer;
        private GameObject m_selectFlag;
        private Transform m_roleFlag;
        private GameObject m_beiyao;
        private GameObject m_jingzhangFlag;
        public GamePlayerData m_data;
        public StandardGameCorePlayerItem()
        { }

        public override void InitComponent()
        {
            base.InitComponent();            
            m_playerImage = m_Transform.Find("icon").GetComponent<RawImage>();
            m_playerName = m_Transform.Find("name/Text").GetComponent<Text>();
            m_beiyao = m_Transform.Find("yao").gameObject;
            m_order = m_Transform.Find("Order/order").GetComponent<Text>();
            m_timer = m_Transform.Find("timer").GetComponent<Image>();
            m_selectFlag = m_Transform.Find("select").gameObject;
            m_jingzhangFlag = m_Transform.Find("jingzhang").gameObject;
            m_roleFlag = m_Transform.Find("role");
            // The role/Text child is optional, so m_role stays null on prefabs without it, and
            // setUI then skips the role name.
            var roleText = m_Transform.Find("role/Text");
            if(roleText!=null)
            {
                m_role = roleText.GetComponent<Text>();
            }
        }
        public override void InitEvent()
        {
            base.InitEvent();
        }
        public void Init(GamePlayerData data)
        {
            // Visual flags are cleared before new data is applied, so a pooled cell reused for
            // another player carries no timer, badge, potion or selection marker. The role marker
            // hidden here comes back in setUI when the data is not null.
            resetUI();
            m_data = data;
            setUI();
        }
        public void ShowJIngzhang(bool b)
        {
            m_jingzhangFlag.CustomSetActive(b);
            // The flag goes into m_data as well, so it outlives this cell's visuals.
            m_data.IsJIngZhang = b;
        }
        public void Dead()
        {
            m_data.IsDead = true;
        }
        public void Qaingsha()
        {
            // Sets both IsQiang and IsDead. No visual changes here.
            m_data.IsQiang = true;
            m_data.IsDead = true;
        }
        public void ClearStatus()
        {
            // Clears only IsKill and IsShouHu. IsDead, IsQiang and IsJIngZhang are left as they
            // are.
            m_data.IsKill = false;
            m_data.IsShouHu = false;
        }
        public void ShowTimer(float progress)
        {
            // Unity's Image clamps fillAmount to 0–1, so 0.25 shows a quarter-filled timer.
            m_timer.fillAmount = progress;
        }
        public void ShowRole(bool isShow)
        {
            // True swaps the name and photo for the role's card name and icon. False restores them
            // through setUI, which also shows the role marker again.
            if (isShow)
            {
                setRoleUI();
            }
            else
            {
                setUI();
            }            
        }
        public void ShowJIu(bool isShow)
        {
            m_beiyao.CustomSetActive(isShow);
        }       
        public void Select(bool isSelect)
        {
            m_selectFlag.CustomSetActive(isSelect);            
        }
        void setUI()
        {           
            if (m_data == null)
            {
                return;
            }

            // Name and photo come from PlayerInfo, and order from the player's seat Order.
            m_playerName.text = m_data.PlayerInfo.Name;
            m_playerImage.texture= TSingleton<TextrueManager>.Instance.GetPlayerIcon(m_data.PlayerInfo.Photo);
            m_order.text = m_data.Order.ToString();
            if (m_role != null)
            {
                m_role.text = m_data.RoleInfo.CardName;
            }

            if (m_roleFlag != null)
            {
                m_roleFlag.gameObject.CustomSetActive(true);
            }
        }
        void setRoleUI()
        {
            if (m_data == null)
            {
                return;
            }
            m_playerName.text = m_data.RoleInfo.CardName;
            m_playerImage.texture = TSingleton<TextrueManager>.Instance.GetRoleIcon(m_data.RoleInfo.Icon);
        }
        void resetUI()
        {
            // Only markers and the timer are reset here. The name, photo and order texts keep
            // their old values until setUI overwrites them.
            m_timer.fillAmount = 0;
            m_jingzhangFlag.CustomSetActive(false);
            m_beiyao.CustomSetActive(false);
            m_selectFlag.CustomSetActive(false);
            if (m_roleFlag != null)
            {
                m_roleFlag.gameObject.CustomSetActive(false);
            }
        }       
    }
}
