/*
 * Builds the pooled list of mode configs and the role rows of the selected config. The mode list
 * puts the standard configs from ModeConfigInfoManager first and then the player's saved configs,
 * and each mode item sends clicks to selectMode. setConfig reads m_curSelectMode, so a mode must
 * be selected before it runs.
 */
using Assets.Scripts.GameFrame.InfoManager;
using UnityEngine;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public partial class CustomSelectRolePanel
    {
        /// <summary>
        /// The standard configs come first and are marked default; the player's own follow.
        /// </summary>
        void setModeList()
        {
            m_modeItems.RecycleAllItem();
            var standard = ModeConfigInfoManager.Instance.StandardModeConfigRes.ModeConfigs;
            for (int i = 0; i < standard.Count; i++)
            {
                // true marks the item as a default (standard) config.
                addModeItem(standard[i], true);
            }
            var own = ModeConfigInfoManager.Instance.ModeConfigResRes.ModeConfigs;
            for (int i = 0; i < own.Count; i++)
            {
                // false marks the player's own configs, the list that ModeConfigInfoManager saves
                // and deletes from.
                addModeItem(own[i], false);
            }
        }

        void addModeItem(ModeConfig config, bool isDefault)
        {
            ModeItem item = m_modeItems.GetItem();
            item.Instantiation(this);
            item.Init(config, isDefault);
            // Get reuses the listener already on a recycled item, and assignment (not +=) replaces
            // any handler set earlier.
            UIEventTriggerListener.Get(item.gameObject).OnClick = selectMode;
        }

        /// <summary>
        /// Role rows of the selected config.
        /// </summary>
        void setConfig()
        {
            m_modeRoles.RecycleAllItem();
            var infos = m_curSelectMode.m_data.ModeInfos;
            for (int i = 0; i < infos.Count; i++)
            {
                int rid = infos[i].roleRid;
                // The card is null if the rid is not in the role card table.
                var card = TSingleton<RoleCardInfoManager>.Instance.RoleInfoData.AllRoleCard.Find(x => x.Rid == rid);
                ModeRoleItem item = m_modeRoles.GetItem();
                item.Instantiation(this);
                item.Init(card, infos[i].Count);
            }
        }
    }
}
