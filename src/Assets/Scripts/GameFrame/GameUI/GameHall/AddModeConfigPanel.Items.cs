/*
 * Builds the two pooled row lists of the mode config editor: the role rows of the edited config
 * m_data, and one add/sub row for every card in RoleCardInfoManager's table. Each builder recycles
 * all its rows first, so calling it again rebuilds the list instead of adding to it. Every row is
 * bound to this panel through Instantiation before Init fills it.
 */
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public partial class AddModeConfigPanel
    {
        /// <summary>
        /// One row per role of the edited config, in the config's order.
        /// </summary>
        private void setRoleConfig()
        {
            // Unlike setAllRole, this reads m_data without a null check, so m_data must be set
            // before it is called.
            m_modeRoles.RecycleAllItem();
            for (var i = 0; i < m_data.ModeInfos.Count; i++)
            {
                // Find returns null when the rid has no card in the table, and the row is then
                // given that null card.
                var card = getRoleCard(m_data.ModeInfos[i].roleRid);
                ModeRoleItem item = m_modeRoles.GetItem();
                item.Instantiation(this);
                item.Init(card, m_data.ModeInfos[i].Count);
            }
        }

        /// <summary>
        /// One add/sub row per role card; its count starts from the edited config (0 when creating).
        /// </summary>
        private void setAllRole()
        {
            m_modeAddRoles.RecycleAllItem();
            var allCards = TSingleton<RoleCardInfoManager>.Instance.RoleInfoData.AllRoleCard;
            for (var i = 0; i < allCards.Count; i++)
            {
                var count = 0;
                if (m_data != null)
                {
                    // Counts are matched by rid. If the config lists the same rid twice, only the
                    // first entry's count is used.
                    var roleInfo = m_data.ModeInfos.Find(x => x.roleRid == allCards[i].Rid);
                    if (roleInfo != null)
                    {
                        count = roleInfo.Count;
                    }
                }
                ModeAddRoleItem item = m_modeAddRoles.GetItem();
                item.Instantiation(this);
                // onRoleCountChange goes to every row so each add/sub change reports back to this
                // panel.
                item.Init(allCards[i], onRoleCountChange, count);
            }
        }

        private RoleCardInfo getRoleCard(int rid)
        {
            return TSingleton<RoleCardInfoManager>.Instance.RoleInfoData.AllRoleCard.Find(x => x.Rid == rid);
        }
    }
}
