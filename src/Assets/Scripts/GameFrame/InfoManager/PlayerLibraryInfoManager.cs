/*
 * Keeps three player lists: defaults read from Resources, the library, and the players of the last
 * game. The last two are loaded from and saved to separate local JSON files. SaveInfo writes only
 * the library and SaveCurPlayerInfo writes only the last game's players, so each must be called
 * after its own list changes.
 */
namespace Assets.Scripts.GameFrame.InfoManager
{
    /// <summary>
    /// 玩家库：玩家库和上一局的玩家存在本地，默认玩家来自配置表
    /// </summary>
    public class PlayerLibraryInfoManager : TSingleton<PlayerLibraryInfoManager>
    {
        private const string DefaultPlayerPath = "Config/DefaultPlayerLibrary";
        private const string SaveFileName = "PlayerLibrary.json";
        private const string CurSaveFileName = "CurPlayerLibrary.json";

        public PlayerLibraryRes PlayerLibraryRes;
        //上一局的玩家
        public PlayerLibraryRes CurPlayerLibraryRes;
        public PlayerLibraryRes DefaultPlayerLibraryRes;

        protected override void Init()
        {
            // The defaults come from Resources and no method here saves them.
            DefaultPlayerLibraryRes = JsonInfoTool.LoadRes<PlayerLibraryRes>(DefaultPlayerPath);
            PlayerLibraryRes = JsonInfoTool.LoadSave<PlayerLibraryRes>(SaveFileName);
            CurPlayerLibraryRes = JsonInfoTool.LoadSave<PlayerLibraryRes>(CurSaveFileName);
        }

        public void SaveInfo()
        {
            JsonInfoTool.Save(SaveFileName, PlayerLibraryRes);
        }

        public void SaveCurPlayerInfo()
        {
            JsonInfoTool.Save(CurSaveFileName, CurPlayerLibraryRes);
        }

        public void DeletePlayer(PlayerLibraryInfo info)
        {
            // Remove matches by reference, so the object must come from PlayerLibraryInfos; the
            // file is rewritten only after an actual removal.
            if (PlayerLibraryRes.PlayerLibraryInfos.Remove(info))
            {
                SaveInfo();
            }
        }
    }
}
