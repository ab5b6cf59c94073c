/*
 * Holds two config lists: standard configs read from Resources, and the player's own configs
 * loaded from and saved to a local JSON file. Only the player's list is ever saved or deleted
 * from.
 */
namespace Assets.Scripts.GameFrame.InfoManager
{
    /// <summary>
    /// 板子配置：标准板子来自配置表，玩家自己的板子存在本地
    /// </summary>
    public class ModeConfigInfoManager : TSingleton<ModeConfigInfoManager>
    {
        private const string StandardConfigPath = "Config/StandardModeConfig";
        private const string SaveFileName = "ModeConfig.json";

        //玩家自定义的板子
        public ModeConfigRes ModeConfigResRes;
        //标准板子（按人数）
        public ModeConfigRes StandardModeConfigRes;

        protected override void Init()
        {
            StandardModeConfigRes = JsonInfoTool.LoadRes<ModeConfigRes>(StandardConfigPath);
            // With no save file yet, LoadSave gives an empty ModeConfigRes.
            ModeConfigResRes = JsonInfoTool.LoadSave<ModeConfigRes>(SaveFileName);
        }

        public void SaveInfo()
        {
            JsonInfoTool.Save(SaveFileName, ModeConfigResRes);
        }

        public void DeleteMode(ModeConfig config)
        {
            // Remove matches by reference, so the argument must be the same object taken from
            // ModeConfigs. Nothing is written when it isn't found.
            if (ModeConfigResRes.ModeConfigs.Remove(config))
            {
                SaveInfo();
            }
        }
    }
}
