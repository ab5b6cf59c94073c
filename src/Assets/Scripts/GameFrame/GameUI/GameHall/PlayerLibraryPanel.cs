/*
 * Shows the player library screen: a scrolling list of saved players, a delete mode, and an
 * enlarged view of one player. PlayerLibraryItem is one list entry, showing a name and an icon,
 * with a selection mark and a delete button. The panel builds its entries from a recycle pool
 * cloned from a template, and refills them in InitComponent and again on every Appear. When an
 * entry's delete button is tapped, the entry passes itself to the callback given to its Init.
 * deletePlayer removes the entry from the pool and then removes its data through
 * PlayerLibraryInfoManager.
 */
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.InfoManager;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    /// <summary>
    /// One player entry, reused by the recycle pool, so each Init must overwrite whatever state a
    /// previous player left on it.
    /// </summary>
    public class PlayerLibraryItem : UIBaseComponent
    {
        private RawImage m_playerImage;
        private Text m_playerName;
        private GameObject m_selectFlag;
        private GameObject m_objDeleteBtn;
        /// <summary>
        /// Set by Init; the enlarged view passes null here, and its delete button stays hidden
        /// because resetUI turns it off.
        /// </summary>
        private Action<PlayerLibraryItem> deleteCall;
        public PlayerLibraryInfo m_data;

        public PlayerLibraryItem()
        {

        }

        /// <summary>
        /// Looks up children by the fixed names icon, Text, select and delete; a missing child
        /// throws on the .gameObject or GetComponent access. It must run before InitEvent, which
        /// uses m_objDeleteBtn, and Instantiation keeps that order.
        /// </summary>
        public override void InitComponent()
        {
            base.InitComponent();
            m_playerImage = m_Transform.Find("icon").GetComponent<RawImage>();
            m_playerName = m_Transform.Find("Text").GetComponent<Text>();
            m_selectFlag = m_Transform.Find("select").gameObject;
            m_objDeleteBtn = m_Transform.Find("delete").gameObject;
        }

        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(m_objDeleteBtn).OnClick = delete;
        }

        /// <summary>
        /// resetUI runs first so a recycled entry drops the selection mark and delete button from
        /// its last use; only then is the new data shown.
        /// </summary>
        public void Init(PlayerLibraryInfo data, Action<PlayerLibraryItem> delete)
        {
            resetUI();
            m_data = data;
            setUI();
            deleteCall = delete;
        }

        private void setUI()
        {
            // With null data the name text and icon from the previous player stay on screen, since
            // resetUI clears only the two flags.
            if (m_data == null)
            {
                return;
            }
            m_playerName.text = m_data.Name;
            m_playerImage.texture = TSingleton<TextrueManager>.Instance.GetPlayerIcon(m_data.Photo, true);
        }

        public void Select(bool isSelect)
        {
            m_selectFlag.CustomSetActive(isSelect);
        }

        public void OpenDeleteBtn(bool isOpen)
        {
            m_objDeleteBtn.CustomSetActive(isOpen);
        }

        /// <summary>
        /// The clicked object is ignored; the entry sends itself so the receiver can reach both the
        /// view and its m_data.
        /// </summary>
        private void delete(GameObject obj)
        {
            deleteCall(this);
        }

        private void resetUI()
        {
            m_selectFlag.CustomSetActive(false);
            m_objDeleteBtn.CustomSetActive(false);
        }
    }
    public partial class PlayerLibraryPanel : UIBasePanel
    {
        private GameObject m_objBackBtn;
        private GameObject m_objAddBtn;
        private GameObject m_objSubBtn;
        private GameObject m_objCancelBtn;
        private GameObject m_objWaringFlag;
        private GameObject mask;
        /// <summary>
        /// In normal mode the add, back and sub buttons show; in delete mode only cancel shows,
        /// plus a delete button on every shown entry.
        /// </summary>
        public enum PlayerLibraryStatues
        {
            normal,delete
        }

        private PlayerLibraryItem m_PlayerShow;
        /// <summary>
        /// Clones the palyerItem template for each shown player; AllShowItemList holds the entries
        /// currently in use.
        /// </summary>
        private UIRecycleCachePool<PlayerLibraryItem> playerItemCachePool;

        private PlayerLibraryRes playerLibraryRes;
        private ScrollRect m_scroll;
        private PlayerLibraryStatues m_curStatus = PlayerLibraryStatues.normal;
        public PlayerLibraryPanel()
        {

        }

        public override void InitComponent()
        {
            base.InitComponent();
            m_objBackBtn = m_Transform.Find("root/back").gameObject;
            m_objAddBtn = m_Transform.Find("root/ButtonRoot/add").gameObject;
            m_objSubBtn = m_Transform.Find("root/ButtonRoot/sub").gameObject;
            m_objCancelBtn = m_Transform.Find("root/ButtonRoot/cancel").gameObject;
            m_objWaringFlag = m_Transform.Find("root/Scroll View/waring").gameObject;
            m_scroll = m_Transform.Find("root/Scroll View").GetComponent<ScrollRect>();
            mask = m_Transform.Find("root/PlayerShow/mask").gameObject;
            // Adds the item component at runtime; Instantiation then runs its InitComponent and
            // InitEvent with this panel as owner.
            m_PlayerShow = m_Transform.Find("root/PlayerShow").gameObject.AddComponent<PlayerLibraryItem>();
            m_PlayerShow.Instantiation(m_BelondPanel);
            // The prefab starts the enlarged view hidden; tapping a player opens it.
            m_PlayerShow.gameObject.CustomSetActive(false);
            var item = m_Transform.Find("root/Scroll View/Viewport/Content/palyerItem").gameObject;
            playerItemCachePool = new UIRecycleCachePool<PlayerLibraryItem>(item);
            UpdatePlayerItem();
        }

        public override void Appear()
        {
            base.Appear();
            // Refreshes the list each time the panel is shown, on top of the fill done once in
            // InitComponent.
            UpdatePlayerItem();
        }

        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(m_objBackBtn).OnClick = back;
            UIEventTriggerListener.Get(m_objAddBtn).OnClick = add;
            UIEventTriggerListener.Get(m_objSubBtn).OnClick = sub;
            UIEventTriggerListener.Get(m_objCancelBtn).OnClick = cancel;
            UIEventTriggerListener.Get(mask).OnClick = hidePlayerShow;
        }

        /// <summary>
        /// Acts only in delete mode: it undoes what sub set and hides the delete button on every
        /// entry now shown.
        /// </summary>
        private void cancel(GameObject obj)
        {
            if (m_curStatus == PlayerLibraryStatues.delete)
            {
                m_curStatus = PlayerLibraryStatues.normal;
                m_objAddBtn.CustomSetActive(true);
                m_objBackBtn.CustomSetActive(true);
                m_objSubBtn.CustomSetActive(true);
                m_objCancelBtn.CustomSetActive(false);
                for (int i=0;i<playerItemCachePool.AllShowItemList.Count;i++)
                {
                    playerItemCachePool.AllShowItemList[i].OpenDeleteBtn(false);
                }
            }
        }

        private void back(GameObject obj)
        {     
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }

        private void add(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.ShowPanel<AddPlayerBox>(true, false).Show(false);
        }

        /// <summary>
        /// Copies the tapped entry's data into the enlarged view with no delete callback, then
        /// activates it; tapping its mask hides it again.
        /// </summary>
        private void selectPlayer(GameObject obj)
        {
            m_PlayerShow.Init(obj.GetComponent<PlayerLibraryItem>().m_data, null);
            m_PlayerShow.Appear();
        }

        private void hidePlayerShow(GameObject obj)
        {
            m_PlayerShow.Hide();
        }

        /// <summary>
        /// Acts only in normal mode, so a second tap while already deleting changes nothing.
        /// </summary>
        private void sub(GameObject obj)
        {
            if (m_curStatus == PlayerLibraryStatues.normal)
            {
                m_curStatus = PlayerLibraryStatues.delete;
                m_objAddBtn.CustomSetActive(false);
                m_objBackBtn.CustomSetActive(false);
                m_objSubBtn.CustomSetActive(false);
                m_objCancelBtn.CustomSetActive(true);
                for (int i = 0; i < playerItemCachePool.AllShowItemList.Count; i++)
                {
                    playerItemCachePool.AllShowItemList[i].OpenDeleteBtn(true);
                }
            }
        }

        /// <summary>
        /// Removes the view first and the data second; each step is guarded by a Contains check, so
        /// a repeated call for the same entry neither recycles it twice nor deletes its data twice.
        /// </summary>
        private void deletePlayer(PlayerLibraryItem player)
        {
             if(playerItemCachePool.AllShowItemList.Contains(player))
            {
                playerItemCachePool.RecycleItem(player);
            }

            if(TSingleton<PlayerLibraryInfoManager>.Instance.PlayerLibraryRes.PlayerLibraryInfos.Contains(player.m_data))
            {
                TSingleton<PlayerLibraryInfoManager>.Instance.DeletePlayer(player.m_data);
            }
        }
    }
}
