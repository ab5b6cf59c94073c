/*
 * Keeps game settings in PlayerPrefs behind static properties. Each getter returns the stored
 * value when its key exists and the built-in default otherwise, and it never writes that default
 * back. The two volume setters also push the new value to AudioManager source 0 (music) or source
 * 1 (sound). Init copies both stored volumes to those sources at startup. CurSureTime lives only
 * in memory.
 */
using Assets.Scripts.GameFrame.GameData;
using System;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts.GameFrame.GameUI
{
    public class GameSetting
    {
        /// <summary>
        /// IsShare is stored as an int using these two values.
        /// </summary>
        static readonly int OFF = 0;
        static readonly int ON = 1;

        //设置类型
        public static string m_MusicVolume = "MusicVolume";
        public static string m_SoundVolume = "SoundVolume";
        /// <summary>
        /// The key string, not the field name, is what PlayerPrefs stores under; changing a key
        /// string loses values saved under the old one.
        /// </summary>
        public static string m_YuyinType = "MusicType";
        public static string m_GameHall = "GameHallMusicType";
        public static string m_Speed = "Speed";
        public static string m_IsShare = "share";
        public static string m_Banben = "banben";
        public static string m_lastTime = "lastTime";
        public static string m_zuanshi = "zuanshi";
        public static string m_getCount = "getCount";
        public static string m_TestProgress = "TestProgress";

        /// <summary>
        /// Diamonds a standard game costs.
        /// </summary>
        public const int StandardGameZuan = 50;
        //夺宝每天的次数
        public const int DefaulfMoneyCount = 50;

        /// <summary>
        /// 默认值
        /// </summary>
        static float f_MusicVolume = 1;
        /// <summary>
        /// Defaults returned while a key has never been written.
        /// </summary>
        static float f_SoundVolume = 1;
        static float f_Speed = 15;
        static string s_YuyinType = "基础";
        static string s_GameHallMusicType = "恢宏";
        static string s_banben = "2.5";
        static string s_lastTime = "";
        static int i_zuanshi = 100;
        /// <summary>
        /// A fresh install starts with DefaulfMoneyCount, which is 50.
        /// </summary>
        static int i_getCount = DefaulfMoneyCount;
        static int i_TestProgress = 1;
        static int i_isShare = 0;

        /// <summary>
        /// Reads default to 1. Writes save the value and also set the volume of AudioManager source
        /// 0.
        /// </summary>
        public static float MusicVolume
        {
            get
            {
                if (!PlayerPrefs.HasKey(m_MusicVolume))
                {
                    return f_MusicVolume;
                }
                else
                {
                    return PlayerPrefs.GetFloat(m_MusicVolume);
                }
            }
            set
            {
                PlayerPrefs.SetFloat(m_MusicVolume, value);
                TSingleton<AudioManager>.Instance.m_source[0].volume = value;
            }
        }

        /// <summary>
        /// 修改BGM音量
        /// </summary>
        /// <param name="volume"></param>
        public static void ModifyMusicVolume(float volume)
        {
            TSingleton<AudioManager>.Instance.m_source[0].volume = volume;
        }

        public static float SoundVolume
        {
            get
            {
                if (!PlayerPrefs.HasKey(m_SoundVolume))
                {
                    return f_SoundVolume;
                }
                else
                {
                    return PlayerPrefs.GetFloat(m_SoundVolume);
                }
            }
            // Saves the value and sets source 1, the sound source, in the same step.
            set
            {
                PlayerPrefs.SetFloat(m_SoundVolume, value) ;
                TSingleton<AudioManager>.Instance.m_source[1].volume = value;
            }
        }

        /// <summary>
        /// Reads default to 15 until a value is written; the setter only saves.
        /// </summary>
        public static float Speed
        {
            get
            {
                if (!PlayerPrefs.HasKey(m_Speed))
                {
                    return f_Speed;
                }
                else
                {
                    return PlayerPrefs.GetFloat(m_Speed);
                }
            }
            set
            {
                PlayerPrefs.SetFloat(m_Speed, value);
            }
        }

        public static string YuyinType
        {
            get
            {
                if (!PlayerPrefs.HasKey(m_YuyinType))
                {
                    return s_YuyinType;
                }
                else
                {
                    return PlayerPrefs.GetString(m_YuyinType);
                }
            }
            set
            {
                PlayerPrefs.SetString(m_YuyinType, value);
            }
        }

        public static string GameHallMusic
        {
            get
            {
                if (!PlayerPrefs.HasKey(m_GameHall))
                {
                    return s_GameHallMusicType;
                }
                else
                {
                    return PlayerPrefs.GetString(m_GameHall);
                }
            }
            set
            {
                PlayerPrefs.SetString(m_GameHall, value);
            }
        }

        public static string GameBanBen
        {
            get
            {
                if (!PlayerPrefs.HasKey(m_Banben))
                {
                    return s_banben;
                }
                else
                {
                    return PlayerPrefs.GetString(m_Banben);
                }
            }
            set
            {
                PlayerPrefs.SetString(m_Banben, value);
            }
        }

        /// <summary>
        /// Any stored int other than 0 reads as true; for example, a stored 2 gives true, whereas
        /// int.ToBool would give false.
        /// </summary>
        public static bool IsShare
        {
            get
            {
                if (!PlayerPrefs.HasKey(m_IsShare))
                {
                    return i_isShare == OFF ? false : true;
                }
                else
                {
                    return PlayerPrefs.GetInt(m_IsShare) == OFF ? false : true;
                }
            }
            set
            {
                PlayerPrefs.SetInt(m_IsShare, value ? ON : OFF);
            }
        }

        public static DateTime LastTime
        {
            get
            {
                if(!PlayerPrefs.HasKey(m_lastTime))
                {
                    // Without a saved value, 1970-01-01 is returned, with kind Unspecified.
                    return new DateTime(1970, 1, 1);
                }
                else
                {
                    // Saved and read in the invariant culture, so a culture change between runs
                    // reads back the same time.
                    return DateTime.Parse(PlayerPrefs.GetString(m_lastTime), CultureInfo.InvariantCulture); 
                }

            }
            set
            {
                PlayerPrefs.SetString(m_lastTime, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Reads default to 100; the setter stores any int, negative ones included, with no range
        /// check here.
        /// </summary>
        public static int Zuanshi
        {
            get
            {
                if(!PlayerPrefs.HasKey(m_zuanshi))
                {
                    return i_zuanshi;
                }
                else
                {
                    return PlayerPrefs.GetInt(m_zuanshi);

                }
            }
            set
            {
                PlayerPrefs.SetInt(m_zuanshi, value);
            }
        }
        public static int GetLuckCount
        {
            get
            {
                if(!PlayerPrefs.HasKey(m_getCount))
                {
                    return i_getCount;
                }
                else
                {
                    return PlayerPrefs.GetInt(m_getCount);
                }
            }
            set
            {
                PlayerPrefs.SetInt(m_getCount, value);
            }
        }

        public static int TestProgress
        {
            get
            {
                if (!PlayerPrefs.HasKey(m_TestProgress))
                {
                    return i_TestProgress;
                }
                else
                {
                    return PlayerPrefs.GetInt(m_TestProgress);
                }
            }
            set
            {
                PlayerPrefs.SetInt(m_TestProgress, value);
            }
        }

        /// <summary>
        /// Kept in memory only and never saved; it stays DateTime.MinValue until it is assigned.
        /// </summary>
        public static DateTime CurSureTime;

        /// <summary>
        /// Needs AudioManager with at least two sources in m_source; GameManager calls it first in
        /// its startup.
        /// </summary>
        public static void Init()
        {
            TSingleton<AudioManager>.Instance.m_source[1].volume = SoundVolume;
            TSingleton<AudioManager>.Instance.m_source[0].volume = MusicVolume;
        }
    }

}
