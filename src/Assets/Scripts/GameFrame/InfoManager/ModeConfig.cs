/*
 * Serializable shape of mode configs as JsonUtility reads and writes them. The lists start empty,
 * so new objects serialize with empty arrays.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.GameFrame.InfoManager
{
    /// <summary>
    /// 一种板子：名字、人数和各角色的数量
    /// </summary>
    [Serializable]
    public class ModeConfig
    {
        public string ModeName;
        public int PlayerCount;
        public List<ModeConfigRoleInfo> ModeInfos = new List<ModeConfigRoleInfo>();
    }

    [Serializable]
    public class ModeConfigRoleInfo
    {
        /// <summary>
        /// Matches RoleCardInfo.Rid in the role card table.
        /// </summary>
        public int roleRid;
        public int Count;
    }

    [Serializable]
    public class ModeConfigRes
    {
        public List<ModeConfig> ModeConfigs = new List<ModeConfig>();
    }
}
