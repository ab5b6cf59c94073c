/*
 * Shows the players who died during the night. Show stores a callback, refills a pooled list from
 * GameLogic.NightDeadPlayer and makes the page appear. The ok button hides the page and then runs
 * the stored callback.
 */
using Assets.Scripts.GameFrame.GameData;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class NightDeadShowComponent : UIBaseComponent
    {
        private GameObject m_objBackBtn;
        private GameObject m_player;
        private UIRecycleCachePool<GameCorePlayerItem> mplayerPool;
        private Action m_callBack;
        public NightDeadShowComponent()
        { }

        public override void InitComponent()
        {
            base.InitComponent();
            // The prefab starts this page hidden.
            gameObject.CustomSetActive(false);
            m_objBackBtn = m_Transform.Find("ok").gameObject;
            m_player = m_Transform.Find("Viewport/Content/palyerItem").gameObject;            
            mplayerPool = new UIRecycleCachePool<GameCorePlayerItem>(m_player);
        }
        public void Show(Action callBack)
        {
            m_callBack = callBack;
            SetDeadPlayer();
            Appear();
        }
        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(m_objBackBtn).OnClick = back;
        }
        void back(GameObject obj)
        {
            Hide();
            // Show must have run first, because back calls m_callBack with no null check.
            m_callBack();
        }

        public void SetDeadPlayer()
        {
            // Items from the previous Show go back to the pool first, so a second night's list
            // replaces the first instead of adding to it.
            mplayerPool.RecycleAllItem();
            List<GamePlayerData> list = GameLogic.NightDeadPlayer();            
            for (int i = 0; i < list.Count; i++)
            {               
                GameCorePlayerItem item = mplayerPool.GetItem();
                item.Instantiation(m_BelondPanel);
                item.Init(list[i]);
            }

        }
    }
}
