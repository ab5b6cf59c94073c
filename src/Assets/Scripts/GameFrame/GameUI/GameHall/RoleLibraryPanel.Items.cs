using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public partial class RoleLibraryPanel
    {
        /// <summary>
        /// A row per card; the old selection is dropped so the first row is selected again.
        /// </summary>
        void setRole(List<RoleCardInfo> roles)
        {
            m_rolePool.RecycleAllItem();
            m_curSelect = null;
            for (int i = 0; i < roles.Count; i++)
            {
                SelectRoleLibraryItem item = m_rolePool.GetItem();
                item.Instantiation(this);
                item.Init(roles[i]);
                item.Select(false);
                UIEventTriggerListener.Get(item.gameObject).OnClick = selectRole;
            }
            defaultSelect();
        }
    }
}
