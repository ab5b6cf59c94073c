/*
 * Shows numbered logic puzzles one at a time, with up to four answer toggles, an answer view, and
 * buttons for previous, next and sharing a screenshot. Puzzles are 1-based by Order and read from
 * AllTests[Order - 1], while GameSetting.TestProgress holds the highest puzzle solved. setUI loads
 * a puzzle in question view, setContent fills the text for the current view, and setAnser shows
 * and clears the toggles. Next moves freely through solved puzzles but needs a correct pick to
 * pass the first unsolved one, which also advances TestProgress.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using cn.sharesdk.unity3d;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class LogicTestPanel : UIBasePanel
    {
        /// <summary>
        /// normal shows the question text; anser shows the explanation with the right toggle
        /// ticked.
        /// </summary>
        public enum TestType
        {
            normal,
            anser
        }
        private Text title;
        private Text content;
        private Text anserText;
        private Toggle a;
        private Toggle b;
        private Toggle c;
        private Toggle d;
        private GameObject back;
        private GameObject anser;
        private GameObject help;
        private GameObject last;
        private GameObject next;
        private TestType curTestType = TestType.normal;
        /// <summary>
        /// Puzzle on screen; Hide clears it, so the next opening starts from TestProgress.
        /// </summary>
        private TestInfo m_data;

        private ShareSDK ssdSdk;

        public override void Appear()
        {
            base.Appear();
            curTestType = TestType.normal;
            // Non-null only if it was set after the last Hide; otherwise the panel opens on the
            // puzzle numbered TestProgress.
            if (m_data != null)
            {
                setUI(m_data.Order);
            }
            else
            {
                setUI(GameSetting.TestProgress);
            }
        }

        public override void Hide()
        {
            base.Hide();
            m_data = null;
        }

        public override void InitComponent()
        {
            base.InitComponent();
            title = m_Transform.Find("root/BackGround/frameo3/title").GetComponent<Text>();
            content = m_Transform.Find("root/Scroll View/Viewport/content").GetComponent<Text>();
            anserText = m_Transform.Find("root/answer/Text").GetComponent<Text>();
            a = m_Transform.Find("root/AnswerRoot/a").GetComponent<Toggle>();
            b = m_Transform.Find("root/AnswerRoot/b").GetComponent<Toggle>();
            c = m_Transform.Find("root/AnswerRoot/c").GetComponent<Toggle>();
            d = m_Transform.Find("root/AnswerRoot/d").GetComponent<Toggle>();
            back = m_Transform.Find("root/back").gameObject;
            anser = m_Transform.Find("root/answer").gameObject;
            help = m_Transform.Find("root/help").gameObject;
            last = m_Transform.Find("root/ButtonRoot/up").gameObject;
            next = m_Transform.Find("root/ButtonRoot/down").gameObject;
            UIEventTriggerListener.Get(back).OnClick = onClickBack;
            UIEventTriggerListener.Get(anser).OnClick = onClickAnser;
            UIEventTriggerListener.Get(help).OnClick = onClickHelp;
            UIEventTriggerListener.Get(last).OnClick = onClickLast;
            UIEventTriggerListener.Get(next).OnClick = onClickNext;
            // Same tagged ShareSDK object the settings panel uses, here for sharing screenshots.
            ssdSdk = GameObject.FindGameObjectWithTag("NativeTag").GetComponent<ShareSDK>();
        }

        private void setUI(int index)
        {
            curTestType = TestType.normal;
            // The index is 1-based, e.g. index 1 reads AllTests[0].
            m_data = TSingleton<LogicTestInfoManager>.Instance.TestData.AllTests[index-1];
            // Previous is hidden on puzzle 1.
            last.CustomSetActive(index != 1);
            title.text = string.Format("第{0}题（共{1}题）", index, TSingleton<LogicTestInfoManager>.Instance.TestData.AllTests.Count);
            setContent(index);
            // Runs after setContent so the toggles always start cleared in question view.
            setAnser();
            // curTestType was set to normal at the top, so this picks the label that switches to
            // the answer view.
            anserText.text = curTestType == TestType.normal ? "答案" : "题目";
        }

        private void setContent(int index)
        {
            // Scrolls the text back to the top.
            content.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            if (curTestType == TestType.normal)
            {
                content.text = TSingleton<LogicTestInfoManager>.Instance.TestData.AllTests[index - 1].Content;
            }
            else
            {
                content.text = TSingleton<LogicTestInfoManager>.Instance.TestData.AllTests[index - 1].desc;
                // Ticks the toggle matching anser, numbered 1 to 4 for a to d.
                a.isOn = TSingleton<LogicTestInfoManager>.Instance.TestData.AllTests[index - 1].anser == 1;
                b.isOn = TSingleton<LogicTestInfoManager>.Instance.TestData.AllTests[index - 1].anser == 2;
                c.isOn = TSingleton<LogicTestInfoManager>.Instance.TestData.AllTests[index - 1].anser == 3;
                d.isOn = TSingleton<LogicTestInfoManager>.Instance.TestData.AllTests[index - 1].anser == 4;
            }
        }

        private void setAnser()
        {
            if (m_data == null)
            {
                return;
            }
            // AnserCount sets how many toggles show, e.g. 3 shows a, b and c.
            a.gameObject.CustomSetActive(m_data.AnserCount > 0);
            b.gameObject.CustomSetActive(m_data.AnserCount > 1);
            c.gameObject.CustomSetActive(m_data.AnserCount > 2);
            d.gameObject.CustomSetActive(m_data.AnserCount > 3);
            a.isOn = false;
            b.isOn = false;
            c.isOn = false;
            d.isOn = false;
        }

        /// <summary>
        /// Checks the first ticked toggle in order a to d against anser; none ticked counts as
        /// wrong.
        /// </summary>
        private bool isAnserCorret()
        {
            if (a.isOn)
            {
                return m_data.anser == 1;
            }
            else if (b.isOn)
            {
                return m_data.anser == 2;
            }
            else if (c.isOn)
            {
                return m_data.anser == 3;
            }
            else if (d.isOn)
            {
                return m_data.anser == 4;
            }

            return false;
        }

        private bool isSelectAnser()
        {
            if (a.isOn || b.isOn || c.isOn || d.isOn)
            {
                return true;
            }
            return false;
        }

        private void onClickNext(GameObject obj)
        {
            // Not the last puzzle: solved ones (Order <= TestProgress) pass freely. Example:
            // TestProgress 3, on puzzle 4 with the right pick, sets TestProgress to 4 and shows
            // puzzle 5.
            if(m_data.Order < TSingleton<LogicTestInfoManager>.Instance.TestData.AllTests.Count)
            {
                if (m_data.Order <= GameSetting.TestProgress)
                {
                    setUI(m_data.Order + 1);
                }
                else
                {
                    if(isSelectAnser())
                    {
                        if (isAnserCorret())
                        {
                            if (m_data.Order > GameSetting.TestProgress)
                            {
                                GameSetting.TestProgress = m_data.Order;
                            }
                            setUI(m_data.Order + 1);
                        }
                        else
                        {
                            TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>().Show("答案错误", true);
                        }
                    }
                    else
                    {
                        TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>().Show("请选择答案", true);
                    }
                    
                }
            }
            else if(m_data.Order == GameSetting.TestProgress)
            {
                // Last puzzle already solved: wrap back to puzzle 1.
                setUI(1);
            }
            else
            {
                // Last puzzle unsolved: a correct pick records it and wraps to puzzle 1.
                if (isSelectAnser())
                {
                    if (isAnserCorret())
                    {
                        if (m_data.Order > GameSetting.TestProgress)
                        {
                            GameSetting.TestProgress = m_data.Order;
                        }
                        setUI(1);
                    }
                    else
                    {
                        TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>().Show("答案错误", true);
                    }
                }
                else
                {
                    TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>().Show("请选择答案", true);
                }
            }
        }

        private void onClickLast(GameObject obj)
        {
            // Puzzle 1 has no previous; setUI also hides its button.
            if (m_data.Order >1)
            {
                setUI(m_data.Order - 1);
            }
        }

        private void onClickHelp(GameObject obj)
        {
            StartCoroutine(captureScreen());
        }

        IEnumerator captureScreen()
        {
            // The screenshot is written some time after the frame ends, so the last one is deleted
            // and sharing waits until the new file is there.
            string path = Application.persistentDataPath + "/Gameshare.png";
            File.Delete(path);
            Application.CaptureScreenshot("Gameshare.png");
            while (!File.Exists(path))
            {
                yield return new WaitForEndOfFrame();
            }
            ShareContent content = new ShareContent();
            content.SetText("这题好难啊，智商不够用了，快来助我一臂之力吧。");
            content.SetImagePath(path);
            string lianjie = "http://share.example/werewolf-helper";
            content.SetTitle("狼人杀桌游助手");
            content.SetTitleUrl(lianjie);
            content.SetSite("狼人杀助手");
            content.SetSiteUrl(lianjie);
            content.SetUrl(lianjie);
            content.SetShareType(ContentType.Image);
            // Shares the fresh screenshot through the platform picker.
            ssdSdk.ShowPlatformList(null, content, 100, 100);
        }

        private void onClickAnser(GameObject obj)
        {
            if (curTestType == TestType.normal)
            {
                curTestType = TestType.anser;
                anserText.text = "题目";
                setContent(m_data.Order);
                // An interstitial ad shows each time the answer view opens, not on the way back to
                // the question.
                NativeHelp.ShowInterstitialAd();
            }
            else
            {
                curTestType = TestType.normal;
                anserText.text = "答案";
                setContent(m_data.Order);
            }
        }

        private void onClickBack(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }
    }
}
