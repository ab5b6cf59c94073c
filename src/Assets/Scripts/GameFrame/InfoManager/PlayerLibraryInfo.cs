/*
 * Serializable player entry and player list, as JsonUtility stores them in the library files.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.GameFrame.InfoManager
{
    /// <summary>
    /// 玩家：名字和头像（系统头像的资源路径或本地照片路径）
    /// </summary>
    [Serializable]
    public class PlayerLibraryInfo
    {
        public string Name;
        public string Photo;
    }

    [Serializable]
    public class PlayerLibraryRes
    {
        public List<PlayerLibraryInfo> PlayerLibraryInfos = new List<PlayerLibraryInfo>();
    }
}
