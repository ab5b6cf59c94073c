/*
 * Result page shown at the end of a game. On each Appear it refills the player list from
 * GameDataManager and titles the page from the winner reported by GameLogic.GameIsEnd. The back
 * button hides the page and hands control to the owning StandardGamePanel through setting(null).
 * The share button starts a coroutine that takes a screenshot, waits for the file and opens the
 * ShareSDK platform list; a successful share result sets GameSetting.IsShare. The ShareSDK
 * component is looked up in InitComponent and its handlers are set in InitEvent, so InitComponent
 * must run first.
 */
using Assets.Scripts.GameFrame.GameData;
using cn.sharesdk.unity3d;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class GameEndPanel:UIBaseComponent
    {
        /// <summary>
        /// Found on the object tagged NativeTag; the handlers below are set on that shared
        /// component.
        /// </summary>
        ShareSDK ssdSdk;
        GameObject m_objBackBtn;
        GameObject m_objShareBtn;
        GameObject m_player;
        UIRecycleCachePool<StandardGameCorePlayerItem> mplayerPool;
        Text m_title;
        public override void InitComponent()
        {
            base.InitComponent();
            // The prefab starts this page hidden.
            gameObject.CustomSetActive(false);
            m_objBackBtn = m_Transform.Find("ok").gameObject;
            m_player = m_Transform.Find("Scroll View/Content/palyerItem").gameObject;
            m_objShareBtn = m_Transform.Find("Share").gameObject;
            m_title = m_Transform.Find("BackGround/frameo3/title").GetComponent<Text>();
            mplayerPool = new UIRecycleCachePool<StandardGameCorePlayerItem>(m_player);

            //初始化插件组件   
            ssdSdk = GameObject.FindGameObjectWithTag("NativeTag").GetComponent<ShareSDK>();
        }
        public override void Appear()
        {
            base.Appear();
            SetPlayer();
            setresult();
        }
        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(m_objBackBtn).OnClick = back;
            UIEventTriggerListener.Get(this.m_objShareBtn).OnClick = share;
            // Plain assignment, so these replace whatever handlers were set on the ShareSDK
            // component before.
            ssdSdk.authHandler = OnAuthResultHandler;
            ssdSdk.shareHandler = OnShareResultHandler;
        }

        void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {
            // Share results that arrive while this page is inactive are ignored and do not set the
            // flag.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            if (state == ResponseState.Success)
            {
                GameSetting.IsShare = true;
            }
        }
        /// <summary>
        /// Authorization results are received and ignored.
        /// </summary>
        void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {
        }
        void share(GameObject obj)
        {
            // Runs as a coroutine because waiting for the screenshot file spans several frames.
            StartCoroutine(captureScreen());
        }
        /// <summary>
        /// The screenshot is written some time after the frame ends, so the last one is deleted and
        /// the share content is built only once the new file is there. The image path must match
        /// the file name given to CaptureScreenshot.
        /// </summary>
        System.Collections.IEnumerator captureScreen()
        {
            string path = Application.persistentDataPath + "/Gameshare.png";
            File.Delete(path);
            Application.CaptureScreenshot("Gameshare.png");
            while (!File.Exists(path))
            {
                yield return new WaitForEndOfFrame();
            }
            ShareContent content = new ShareContent();
            content.SetText("这局比赛真是精彩，你要和我们一起玩吗？");
            content.SetImagePath(path);
            string lianjie = "http://share.example/article/details/54314815";
            content.SetTitle("狼人杀桌游助手");
            content.SetTitleUrl(lianjie);
            content.SetSite("狼人杀助手");
            content.SetSiteUrl(lianjie);
            content.SetUrl(lianjie);
            content.SetShareType(ContentType.Image);
            ssdSdk.ShowPlatformList(null, content, 100, 100);
        }
        void back(GameObject obj)
        {
            Hide();
            var panel = m_BelondPanel as StandardGamePanel;
            // Passes null to StandardGamePanel.setting after hiding; the cast requires this page
            // to belong to a StandardGamePanel.
            panel.setting(null);

        }
        public void SetPlayer()
        {
            // All rows go back to the pool first, so repeated Appear calls do not stack
            // duplicates; e.g. 8 players give exactly 8 rows each time.
            mplayerPool.RecycleAllItem();
            var players = GameDataManager.Instance.GamePlayers;
            for (int i = 0; i < players.Count; i++)
            {
                StandardGameCorePlayerItem item = mplayerPool.GetItem();
                // Instantiation is called on every row fetched, reused ones included.
                item.Instantiation(m_BelondPanel);
                item.Init(players[i]);
            }
        }

        void setresult()
        {
            GameResult result;
            // Only the out result is used here; the return value is ignored.
            GameLogic.GameIsEnd(out result);
            // A result type not listed below leaves the title as it was.
            switch (result.type)
            {
                case WinType .cuidizhe:
                    m_title.text = "吹笛者胜利";
                    break;
                case WinType.haoren:
                    m_title.text = "好人胜利";
                    break;
                case WinType.langren:
                    m_title.text = "坏人胜利";
                    break;
                case WinType.renlang:
                    m_title.text = "恋人胜利";
                    break;
            }
        }
    }
}
