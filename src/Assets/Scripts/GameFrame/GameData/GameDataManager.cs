/*
 * Holds the shared state of one game as a singleton: the player list with each player's role card
 * and flags, the mode config, the unused role cards, the poison and potion flags, and the night
 * counter. LiveGamePlayers and DeadPlayers are filtered from GamePlayers by IsDead on every read.
 * Setting CurGameSetp also drives the music: hall music, a lowered volume while identities are
 * checked, and background music at game start. Setting IsWatting to false raises a
 * StopOperateTimer UI event.
 */
using System.Collections.Generic;
using Assets.Scripts.GameFrame.InfoManager;

namespace Assets.Scripts.GameFrame.GameData
{
    /// <summary>
    /// 游戏状态数据管理器，主要管理个楷模的数据与状态
    /// </summary>
    public class GameDataManager : TSingleton<GameDataManager>
    {

        /// <summary>
        /// The getter hands out this same list instance, and GameLogic clears and fills it in
        /// place.
        /// </summary>
        private List<GamePlayerData> gamePlayers = new List<GamePlayerData>();

        public List<GamePlayerData> GamePlayers
        {
            get { return gamePlayers; }
        }

        private List<PlayerLibraryInfo> gamePlayersConfig = new List<PlayerLibraryInfo>();

        public int PlayerCount { get; set; }

        public ModeConfig ModeConfig { get; set; }

        public List<PlayerLibraryInfo> PlayerConfig
        {
            get { return gamePlayersConfig; }
        }

        /// <summary>
        /// FindAll builds a new list on each read, so adding to or removing from it leaves
        /// GamePlayers unchanged, but the player objects in it are shared, so flag changes do
        /// stick.
        /// </summary>
        public List<GamePlayerData> LiveGamePlayers { get
        { return gamePlayers.FindAll(x=>!x.IsDead); }
        }

        public List<GamePlayerData> DeadPlayers { get {return gamePlayers.FindAll(x=>x.IsDead);} }
        /// <summary>
        /// 玩家的剩余身份
        /// </summary>
        public List<RoleCardInfo> RemainRoleCards { get; set; }

        GameStatues m_curGameSetp;
        //当前游戏状态
        public GameStatues CurGameSetp
        {
            get { return m_curGameSetp; }
            set 
            {
                
                m_curGameSetp = value;
                if (m_curGameSetp == GameStatues.GameHall)
                {
                    GameUI.GameSetting.MusicVolume = GameUI.GameSetting.MusicVolume;
                    TSingleton<AudioManager>.Instance.PlayMusic(GameUI.GameSetting.GameHallMusic);
                }
                else if (m_curGameSetp == GameStatues.CheckIdentity)
                {
                    GameUI.GameSetting.ModifyMusicVolume(0.4f);
                }
                else if (m_curGameSetp == GameStatues.GameStart)
                {
                    TSingleton<AudioManager>.Instance.PlayMusic(AudioType.Audio_BackGround);
                }
            }
        }


        bool b_isWaitting = false;

        public bool IsHasRole(int rid)
        {
             // Needs ModeConfig to be set; ClearGameData sets it to null, so a call after that
             // throws.
             return ModeConfig.ModeInfos.Find(x => x.roleRid == rid) != null;
        }

        public bool isCanOperate(int rid)
        {
            // True only when a living player holds the role card with this Rid; a dead holder
            // gives false.
            return LiveGamePlayers.Find(x => x.RoleInfo.Rid == rid) != null;
        }


        public bool IsWatting
        {
            get { return b_isWaitting; }
            set 
            {
                // The event is raised on every assignment of false, even if the flag was already
                // false; setting true raises nothing.
                if (!value)
                {
                    TSingleton<UILogicEventListener>.Instance.RaiseUIEvent(UILogicEventType.StopOperateTimer, null); 
                }
                b_isWaitting = value; 
            }
        }


        public bool isHasDu = false;
        public bool isHasYao = false;

        public int NightNum = 0;

        public GamePlayerData LastDefence {get;set;}


    }

    /// <summary>
    /// Per-player record: the library entry, the dealt role card, the 1-based seat Order and flags
    /// that the night and win logic in GameLogic read and set.
    /// </summary>
    public class GamePlayerData 
    {
        public PlayerLibraryInfo PlayerInfo;

        public RoleCardInfo RoleInfo;

        public bool IsQinglv;

        public bool IsDu;
        //是否被杀
        public bool IsKill;
        //是否被妖女拿
        public bool IsYao;
        //是否被守护
        public bool IsShouHu;
        //是否死亡
        public bool IsDead;

        public bool IsChuiDi;

        public bool IsUseZhangLao;

        public bool IsQiang;

        public bool IsJIngZhang;

        public int Order;

        /// <summary>
        /// Clears only the four night marks; IsDead, IsQinglv, IsChuiDi, IsUseZhangLao and the rest
        /// carry over to later nights.
        /// </summary>
        public void Reset()
        {
            IsDu = false;
            IsKill = false;
            IsYao = false;
            IsShouHu = false;
        }
    }


    public class GameResult
    {
        public bool IsEnd;

        public WinType type;

    }

}
