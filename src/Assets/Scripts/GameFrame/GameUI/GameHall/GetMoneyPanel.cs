/*
 * Runs a daily lucky wheel: each spin spends one of GetLuckCount, picks a prize slot by a weighted
 * roll, animates a highlight around the slots, then grants diamonds or, for a zero prize, shows an
 * interstitial ad. Show resets the count once a full day has passed, displays it and clears the
 * wheel. isCanGet blocks new spins until the result is handled, and the NativeHelp ad callbacks
 * and delayAdCall release it. Hide stops a running spin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class GetMoneyPanel : UIBasePanel
    {
        private Text m_count;
        private GameObject back;
        private GameObject getMoney;
        /// <summary>
        /// It carries over between spins in one showing, so the next spin starts from where the
        /// last one stopped.
        /// </summary>
        private int curIndex = 0;//当前播放索引

        private List<LuckItem> allItems = new List<LuckItem>();

        /// <summary>
        /// Phase one of the spin lasts while elapsed time is at most startTime + 2, that is 4
        /// seconds.
        /// </summary>
        private float startTime = 2;//初始等待时间
        /// <summary>
        /// Speed is in slots per second: each step waits 1 / speed seconds, then adds this until
        /// maxSpeed.
        /// </summary>
        private float addSpeed = 0.5f;
        private float startSpeed = 2;//初始播放速度
        private float maxSpeed = 10;//最大速度

        /// <summary>
        /// False from the moment a spin starts until its result is handled, so repeated taps do
        /// nothing.
        /// </summary>
        private bool isCanGet = true;

        /// <summary>
        /// True while the wheel turns: leaving then gives the spent count back.
        /// </summary>
        private bool isTurning = false;

        public override void InitComponent()
        {
            base.InitComponent();
            back = m_Transform.Find("root/back").gameObject;
            m_count = m_Transform.Find("root/Text").GetComponent<Text>();
            getMoney = m_Transform.Find("root/ButtonRoot/sub").gameObject;
            // Slot i binds the child named palyerItem + i to LuckInfo i; the stepping below treats
            // the wheel as 12 slots, indices 0 to 11.
            for (int i = 0; i < TSingleton<LuckInfoManager>.Instance.LuckData.AllLucks.Count; i++)
            {
                LuckItem item = m_Transform.Find("root/Scroll View/Viewport/Content/palyerItem" + i).gameObject.AddComponent<LuckItem>();
                item.Instantiation(this);
                item.Init(TSingleton<LuckInfoManager>.Instance.LuckData.AllLucks[i]);
                allItems.Add(item);
            }
            UIEventTriggerListener.Get(back).OnClick = onback;
            UIEventTriggerListener.Get(getMoney).OnClick = ongetMoney;
            // These static ad callbacks decide when the spin lock is released after a zero prize.
            NativeHelp.OnNoAdAction = onNoAd;
            NativeHelp.OnReceiveAdAction = onReceiveAd;
            NativeHelp.OnCloseAdAction = onCloseAd;
        }

        public void Show()
        {
            base.Appear();
            updateCount();
            setCount();
            reset();
        }

        public override void Hide()
        {
            base.Hide();
            if (isTurning)
            {
                isTurning = false;
                GameSetting.GetLuckCount++;
            }
            StopAllCoroutines();
        }

        private void updateCount()
        {
            DownLoadTool.DataStandardTime();
            DateTime lastDate = GameSetting.LastTime;
            DateTime curDate = GameSetting.CurSureTime;
            TimeSpan span = curDate - lastDate;
            // Days counts whole days only: 23 hours since LastTime keeps the count, 25 hours
            // resets it to the default and moves LastTime to now.
            if (span.Days >= 1)
            {
                GameSetting.GetLuckCount = GameSetting.DefaulfMoneyCount;
                GameSetting.LastTime = curDate;
            }
        }

        private void setCount()
        {
            m_count.text = string.Format("剩余{0}次",GameSetting.GetLuckCount);
        }

        private void ongetMoney(GameObject obj)
        {
            if(!isCanGet)
            {
                return;
            }
            if(GameSetting.GetLuckCount <= 0)
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>().Show("今日免费次数用完了，请明日再来！");
                return;
            }

            // Spent before the spin starts, which is why Hide refunds a spin that is left mid-way.
            GameSetting.GetLuckCount--;
            setCount();
            isCanGet = false;
            isTurning = true;

            // Integer Range excludes 120, so ran is 0 to 119; getIndex maps it through each
            // prize's inclusive Min to Max band.
            int ran = UnityEngine.Random.Range(0, 120);
            Debug.Log("index" +getIndex(ran));
            StartCoroutine(startAntimation(getIndex(ran)));
        }

        private int getIndex(int ran)
        {
            for(int i=0;i<TSingleton<LuckInfoManager>.Instance.LuckData.AllLucks.Count;i++)
            {
                if(ran >= TSingleton<LuckInfoManager>.Instance.LuckData.AllLucks[i].Min && 
                    ran <= TSingleton<LuckInfoManager>.Instance.LuckData.AllLucks[i].Max)
                {
                    return i;
                }
            }

            // A roll outside every band falls back to slot 0.
            return 0;
        }

        private void onback(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }

        /// <summary>
        /// Three phases: speed up for about four seconds, keep stepping until the target slot is
        /// lit, then slow down over 12 steps; 12 steps on a 12-slot wheel come back to the target,
        /// so the highlight stops on it. Intervals run 0.5 s at speed 2, 0.4 s at 2.5, and 0.1 s
        /// once speed reaches 10 after 16 steps.
        /// </summary>
        IEnumerator startAntimation(int index)
        {
            float curtime = 0;
            float curspeed = startSpeed;
            setCurItemLight(curIndex);

            while (curtime <= startTime+2)
            {
                yield return new WaitForSeconds(1 / curspeed);
                curtime += 1 / curspeed;
                if (curspeed < maxSpeed)
                {
                    curspeed += addSpeed;
                }
                curIndex = getNextItem(curIndex);
                setCurItemLight(curIndex);
            }
            while (curIndex != index)
            {
                yield return new WaitForSeconds(1 / curspeed);
                curtime += 1 / curspeed;
                if (curspeed < maxSpeed)
                {
                    curspeed += addSpeed;
                }
                curIndex = getNextItem(curIndex);
                setCurItemLight(curIndex);
            }
            // Cut into 12 equal steps so the loop below ends back at startSpeed.
            float _addspeed = (curspeed - startSpeed) / 12;
            while (Mathf.Abs(curspeed - startSpeed) > 0.01f)
            {
                yield return new WaitForSeconds(1 / curspeed);
                curspeed -= _addspeed;
                curIndex = getNextItem(curIndex);
                setCurItemLight(curIndex);
            }
            yield return new WaitForSeconds(0.5f);
            // Cleared before the result so Hide no longer refunds a finished spin.
            isTurning = false;
            gameresult(curIndex);
        }

        private void reset()
        {
            // Unlights every slot and unlocks spinning; Show calls it, which also releases a lock
            // left by a spin stopped in Hide.
            for(int i=0;i<allItems.Count;i++)
            {
                allItems[i].Select(false);
            }
            curIndex = 0;
            isCanGet = true;
        }

        private int getNextItem(int cur)
        {
            // Wraps after the last slot, e.g. 11 goes to 0.
            if (cur >= 11)
            {
                return 0;
            }
            return cur + 1;
        }

        private int getLastItem(int cur)
        {
            if (cur == 0)
            {
                return 11;
            }
            else
            {
                return cur - 1;
            }
        }

        private void setCurItemLight(int cur)
        {
            allItems[cur].Select(true);
            TSingleton<AudioManager>.Instance.PlaySound("luckSelect");
            // Only the previous slot is switched off, which suffices because the highlight always
            // moves one slot forward.
            allItems[getLastItem(cur)].Select(false);
        }


        private void gameresult(int index)
        {
            Debug.Log("Latsindex" + index);
            // A zero prize shows an ad; the lock is released by onNoAd or onCloseAd, or by
            // delayAdCall after 1 s unless onReceiveAd stops that coroutine first, in which case
            // it waits for the ad to close.
            if(allItems[index].data.count == 0)
            {
                NativeHelp.ShowInterstitialAd();
                StartCoroutine(delayAdCall());
            }
            else
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>().Show(string.Format("恭喜获得{0}钻石", allItems[index].data.count));
                GameSetting.Zuanshi += allItems[index].data.count;
                isCanGet = true;
            }
        }

        private void onNoAd()
        {
            isCanGet = true;
            StopAllCoroutines();
        }

        private void onReceiveAd()
        {
            // Stopping delayAdCall keeps the lock until the ad closes.
            StopAllCoroutines();
        }

        private void onCloseAd()
        {
            isCanGet = true;
            StopAllCoroutines();
        }

        IEnumerator delayAdCall()
        {
            yield return new WaitForSeconds(1.0f);
            isCanGet = true;
            yield break;
        }
    }
}
