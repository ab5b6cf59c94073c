/*
 * Drives the settings screen by binding music, sound and speed sliders and voice and hall-music
 * dropdowns to GameSetting, with share, quit and back buttons. Each time the panel appears, init
 * copies the saved settings into the controls. The dropdowns stay locked until a ShareSDK share
 * succeeds, and a rejected pick calls init to put the saved option back. The isInit flags let
 * those programmatic dropdown changes pass the share check, because setting Dropdown.value raises
 * onValueChanged. Hide writes PlayerPrefs to disk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using cn.sharesdk.unity3d;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class GameSettingPanel : UIBasePanel
    {
        /// <summary>
        /// Found once through the object tagged NativeTag; the share and auth handlers below are
        /// attached to it.
        /// </summary>
        private ShareSDK ssdSdk;
        private GameObject back;
        private GameObject suggest;
        private GameObject share;
        private GameObject shutdown;
        private Text shareText;
        private Text time;
        private Slider music;
        private Slider sound;
        private Slider speed;
        private Dropdown yuyin;
        private Dropdown gamehall;

        /// <summary>
        /// Option labels in dropdown order: the saved GameSetting string is turned into an index by
        /// looking it up here, and a chosen index is saved back as its label.
        /// </summary>
        private List<string> yuyinList = new List<string>()
        {
            "基础","经典"
        };

        private List<string> gamehallList = new List<string>()
        {
            "恢宏","高雅"
        };

        /// <summary>
        /// Set by init just before it moves a dropdown to the saved option, so the change event it
        /// raises skips the share lock; the change handler clears it again.
        /// </summary>
        private bool isInitYuyin = false;
        private bool isInitGamehall = false;

        public override void InitComponent()
        {
            base.InitComponent();
            ssdSdk = GameObject.FindGameObjectWithTag("NativeTag").GetComponent<ShareSDK>();
            back = m_Transform.Find("root/back").gameObject;
            shutdown = m_Transform.Find("root/shutdown").gameObject;
            suggest = m_Transform.Find("root/suggest").gameObject;
            share = m_Transform.Find("root/share").gameObject;
            shareText = m_Transform.Find("root/share/roleIcon/Text").GetComponent<Text>();
            gamehall = m_Transform.Find("root/gamehall").GetComponent<Dropdown>();
            music = m_Transform.Find("root/music").GetComponent<Slider>();
            sound = m_Transform.Find("root/sound").GetComponent<Slider>();
            speed = m_Transform.Find("root/Speed").GetComponent<Slider>();
            time = m_Transform.Find("root/Speed/time").GetComponent<Text>();
            yuyin = m_Transform.Find("root/yuyin").GetComponent<Dropdown>();

            music.onValueChanged.AddListener(musicchange);
            sound.onValueChanged.AddListener(soundchange);
            speed.onValueChanged.AddListener(speedchange);
            yuyin.onValueChanged.AddListener(yuyinchange);
            // AddOptions appends after any options the dropdown already has, and the handler reads
            // yuyinList[arg0], so the option order must match this list.
            yuyin.AddOptions(yuyinList);
            gamehall.onValueChanged.AddListener(gamehallchange);
            gamehall.AddOptions(gamehallList);

            UIEventTriggerListener.Get(back).OnClick = onback;
            UIEventTriggerListener.Get(suggest).OnClick = onsuggest;
            UIEventTriggerListener.Get(shutdown).OnClick = quit;
            UIEventTriggerListener.Get(share).OnClick = shareGame;

            // Plain assignment replaces any handler set before on the shared ShareSDK component.
            ssdSdk.authHandler = OnAuthResultHandler;
            ssdSdk.shareHandler = OnShareResultHandler;

            suggest.CustomSetActive(false);

            // The label is chosen only here, once per panel setup, so it reflects the share state
            // at that moment.
            if(GameSetting.IsShare)
            {
                shareText.text = "好东西需要分享哦！";
            }
        }

        private void quit(GameObject obj)
        {
            Application.Quit();
        }

        private void shareGame(GameObject obj)
        {
            ShareContent content = new ShareContent();
            content.SetText("聚会时没带狼人杀卡牌怎么办？下载此助手你就可以开心的和小伙伴一起狼人杀了！");
            // The share content takes an image by file path, so the icon texture is encoded to PNG
            // once under persistentDataPath and later shares reuse that file.
            string path = Application.persistentDataPath + "/share1.png";
            if (!File.Exists(path))
            {
                Texture2D tex = ResourceTool.LoadObject("GameUI/GameHall/icon") as Texture2D;
                FileTool.WriteFile(path, tex.EncodeToPNG());
            }
             content.SetImagePath(path);
            string lianjie = "http://share.example/werewolf-helper";
            content.SetTitle("狼人杀桌游助手");
            content.SetTitleUrl(lianjie);
            content.SetSite("狼人杀助手");
            content.SetSiteUrl(lianjie);
            content.SetUrl(lianjie);
            content.SetShareType(ContentType.Image);

            // Opens the platform picker; the outcome arrives later in OnShareResultHandler.
            ssdSdk.ShowPlatformList(null, content, 100, 100);
        }

        void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {
            // Results that arrive while the panel is hidden are dropped, so a share finishing then
            // does not set IsShare.
            if (!gameObject.activeInHierarchy)
                return;

            if (state == ResponseState.Success)
            {
                // Unlocks both dropdowns from now on.
                GameSetting.IsShare = true;
            }
            else if (state == ResponseState.Fail)
            {
                print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            }
            else if (state == ResponseState.Cancel)
            {
                print("cancel !");
            }
        }

        void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {
            if (!gameObject.activeInHierarchy)
                return;

            if (state == ResponseState.Success)
            {
                print("authorize success !" + "Platform :" + type);
            }
            else if (state == ResponseState.Fail)
            {
                print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            }
            else if (state == ResponseState.Cancel)
            {
                print("cancel !");
            }
        }

        private void gamehallchange(int arg0)
        {
            // Blocks a user pick before any share. Example: hall music saved at index 0 and the
            // user picks 1; the message shows, init sees 1 != 0, sets isInitGamehall and sets
            // value 0, which re-enters here, passes, saves index 0 again and replays it.
            if(!GameSetting.IsShare && !isInitGamehall)
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>().Show("分享后才可以选择哦！", true);
                // 拒绝后下拉框回到保存的选项
                init();
                return;
            }
            // Same as the current value, so no second change event is raised.
            gamehall.value = arg0;
            GameSetting.GameHallMusic = gamehallList[arg0];
            // The chosen hall music starts playing at once.
            TSingleton<AudioManager>.Instance.PlayMusic(GameSetting.GameHallMusic);
            isInitGamehall = false;
        }


        public override void Appear()
        {
            base.Appear();
            // Refreshes the controls from GameSetting on every opening.
            init();
        }

        public override void Hide()
        {
            base.Hide();
            PlayerPrefs.Save();
        }

        private void onsuggest(GameObject obj)
        {
            Application.OpenURL(string.Format("https://www.taptap.com/app/{0}", 40819));
        }

        private void onback(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }

        private void soundchange(float arg0)
        {
            GameSetting.SoundVolume = arg0;
        }

        private void speedchange(float arg0)
        {
            GameSetting.Speed = arg0;
            // Rounded up for display, e.g. 2.3 shows as 3S.
            time.text = Mathf.CeilToInt(arg0) + "S";
        }

        private void yuyinchange(int arg0)
        {
            if(!GameSetting.IsShare && !isInitYuyin)
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>().Show("分享后才可以选择哦！", true);
                // 拒绝后下拉框回到保存的选项
                init();
                return;
            }
            yuyin.value = arg0;
            GameSetting.YuyinType = yuyinList[arg0];
            isInitYuyin = false;
        }

        private void musicchange(float arg0)
        {
            GameSetting.MusicVolume = arg0;
        }

        private void init()
        {
            // Setting a slider to a different value fires its change handler, which writes the
            // same value back; for speed that handler also updates the time label.
            music.value = GameSetting.MusicVolume;
            sound.value = GameSetting.SoundVolume;
            speed.value = GameSetting.Speed;
            time.text = Mathf.CeilToInt(GameSetting.Speed) + "S";
            // The flag is set only when the value will change, since an unchanged value raises no
            // event, nothing would clear the flag and the next user pick would skip the share
            // check.
            if(yuyin.value != yuyinList.FindIndex(x=>x == GameSetting.YuyinType))
            {
                isInitYuyin = true;
                yuyin.value = yuyinList.FindIndex(x => x == GameSetting.YuyinType);
            }

            if (gamehall.value != gamehallList.FindIndex(x => x == GameSetting.GameHallMusic))
            {
                isInitGamehall = true;
                gamehall.value = gamehallList.FindIndex(x => x == GameSetting.GameHallMusic);
            }
        }
    }
}
