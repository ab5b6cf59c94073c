/*
 * Runs a moderated round of a role-based game as a Unity panel. Players first long-press their own
 * card for one second to see their role. A coroutine then announces each role in turn, opens a
 * selection window with context buttons, and records each choice as a flag on the players' data.
 * Steps hand off through GameDataManager.Instance.IsWatting: gameLogic sets it true before a step
 * and spins each frame until a timer or a button handler clears it. Player cards come from a
 * recycle pool, and recycling a card takes the player out of the shown list, for players who have
 * looked or who are dead. Day events such as the night result, the nieren shot, a handover, the
 * vote and zibao may stop every coroutine and start gameLogic again from nightfall.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.GameFrame.GameData;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{

    public partial class StandardGamePanel : UIBasePanel
    {
        /// <summary>
        /// Static text for the title bar and the button labels. The On/Off pairs are shown as each
        /// role step opens and closes. The fields are static and writable, so a change here affects
        /// every panel instance.
        /// </summary>
        public class UIString
        {
            public static string tianhei = "天黑了请所有玩家闭上眼睛";
            public static string tianliangle = "天亮了请所有玩家睁开眼睛";
            public static string daozeiOn = "盗贼请睁眼";
            public static string daozeiOff = "盗贼请闭眼";
            public static string aoshenOn = "爱神请睁眼";
            public static string aoshenOff = "爱神请闭眼";
            public static string querenqinglvOn = "所有玩家请睁眼查看自己是否是情侣";
            public static string querenqinglvOff = "所有玩家闭上眼睛";
            public static string shouweiOn = "守卫请睁眼";
            public static string shouweiOff = "守卫请闭眼";
            public static string langrenOn = "狼人请睁眼";
            public static string langrenOff = "狼人请闭眼";
            public static string nvwuOn = "女巫请睁眼";
            public static string nvwuOff = "女巫请闭眼";
            public static string yuyanjiaOn = "预言家请睁眼";
            public static string yuyanjiaOff = "预言家请闭眼";
            public static string mudizheOn = "吹笛者请睁眼";
            public static string mudizheOff = "吹笛者请闭眼";
            public static string gameover = "游戏结束";
            public static string xuanjingzhangOn = "开始竞选警长";
            public static string yijiaojingzhang = "请移交警长";
            public static string xuanjingzhangOff = "竞选结束";

            public static string buttonok2 = "确认完毕";
            public static string buttonokpinan = "昨晚是个平安夜";
            public static string buttonokcanku = "昨晚很残酷";
            public static string nieren = "猎人是否开枪带走一个";
            public static string fayan = "请玩家依次发言";
            public static string toupiao = "请玩家开始投票";
            public static string zibao = "请选择自爆玩家";
            public static string yiyan = "请被淘汰的玩家说出遗言";

            public static string buttonkaiqiang = "开枪";
            public static string buttonok = "确认";
            public static string buttonshou = "守护";
            public static string buttonyao = "咬";
            public static string buttonjiu = "解救";
            public static string buttondu = "下毒";
            public static string buttonno = "放弃";
            public static string buttonyu = "预言";
            public static string buttonmi = "迷惑";
            public static string buttonrenming = "任命";
            public static string buttonniothing = "放弃";
            public static string buttonfayanend = "发言结束";
            public static string buttontoupiao = "投票";
            public static string buttonzibao = "自爆";
            public static string yiyanend = "遗言结束";

        }

        /// <summary>
        /// Members name voice clips. playyuyin joins GameSetting.YuyinType with the member to build
        /// the sound key, so renaming or reordering members changes which clip AudioManager is
        /// asked for.
        /// </summary>
        public enum yuyin
        {
            tianheile,
            tianliangle,
            daozeizhengyan,
            daozeibiyan,
            aishenzhengyan,
            aishenbiyan,
            shouwuzhengyan,
            shouweibiyan,
            checklover,
            checkloverEnd,
            langrenzhengyan,
            langrenbiyan,
            nvwuzhengyan,
            nvwubiyan,
            yuyanjiazhengyan,
            yuyanjiabiyan,
            chuidizhebiyan,
            chuidezhezhengyan,
            xuanjingzhang,
            zuowanpinganye,
            zuowansideshi,
            fayan,
            fayanjieshu,
            yijiaojingzhang,
            lierenkiaqiang,
            toupiao,
            toupiaojieshu,
            yiyan,
            yiyanjieshu,
            gameover,
            zibao,
            langrenwin,
            haorenwin,
            chuidizhewin,
            qinglvwin,
        }

        /// <summary>
        /// Three action slots. setOneButton uses only m_Btn2, setTwoButton the outer two, and
        /// setThreeButton all three, so a single-action step always appears on the middle slot.
        /// </summary>
        private GameObject m_Btn1;
        private GameObject m_Btn2;
        private GameObject m_Btn3;
        /// <summary>
        /// m_zibao opens the zibao step while it is visible. It is shown only after the night
        /// result and hidden at nightfall, after a vote, when pressed, and on reset.
        /// </summary>
        private GameObject m_zibao;
        private Text m_BtnText1;
        private Text m_BtnText2;
        private Text m_BtnText3;
        private Text m_title;
        /// <summary>
        /// Full-screen mask faded with DOTween's DOColor: opaque when a night step closes or night
        /// falls, transparent when a step opens.
        /// </summary>
        private RawImage m_mask;
        private ScrollRect m_scroll;
        private GameObject m_objSettingBtn;


        private DaoZeiOperateComponent m_daozeiOperate;
        private CheckLoverIdentityComponent mLoverIdentityComponent;
        private CheckPlayerIdentityComponent m_showIdentityConponent;
        private CheckPlayerGoodIdentityComponent m_checkGoodIdenityComponent;
        private NightDeadShowComponent mDeadShowComponent;
        private GameEndPanel gameEndPanel;
        /// <summary>
        /// 玩家缓存池
        /// </summary>
        private UIRecycleCachePool<StandardGameCorePlayerItem> playerItemCachePool;
        /// <summary>
        /// 当前选择的玩家列表
        /// </summary>
        private List<StandardGameCorePlayerItem> m_curSelectPlayer = new List<StandardGameCorePlayerItem>();
        /// <summary>
        /// 当前点击的玩家
        /// </summary>
        private StandardGameCorePlayerItem m_curPressItem;

        /// <summary>
        /// Actions behind the three slots, replaced by each step. btn1, btn2 and btn3 invoke them
        /// directly, so a slot should only be visible while its Action is set; hideButton and the
        /// setXButton methods change visibility and Actions together.
        /// </summary>
        private Action btn1Function;
        private Action btn2Function;
        private Action btn3Function;
        /// <summary>
        /// One-shot continuation for yijiaojingzhanend. When set, the handover finishes by running
        /// it (nieren is queued this way) and then clears it.
        /// </summary>
        private System.Action yijiaoendcallback;

        /// <summary>
        /// Seconds the current card has been held. Update adds Time.deltaTime until the value
        /// reaches allTime.
        /// </summary>
        private float curTime = 0;

        /// <summary>
        /// Hold time needed to reveal a card. Because it is 1 second, curTime / allTime passed to
        /// ShowTimer equals the seconds held, for example 0.5 after half a second.
        /// </summary>
        private float allTime = 1f;

        /// <summary>
        /// Fixed delays in seconds, passed by gameLogic and the step methods to WaitForSeconds or
        /// OperateTimer.
        /// </summary>
        private float operatetime = 1f;

        private float operateTime5 = 5f;

        private float operateTime3 = 3f;

        private float operateTime10 = 10f;

        private float operateTime20 = 20f;

        /// <summary>
        /// Length of each timed role window. Show overwrites this default with GameSetting.Speed
        /// before any round starts.
        /// </summary>
        private float roleOperateTime = 15f;

        /// <summary>
        /// 守卫本局是否选择了人
        /// </summary>
        private bool b_defenceIsSelect = false;
        /// <summary>
        /// 是否按下
        /// </summary>
        private bool b_isPress = false;
        /// <summary>
        /// 是否自爆
        /// </summary>
        private bool b_iszibao;
        /// <summary>
        /// 最大选择数
        /// </summary>
        private int MaxSelect;

        /// <summary>
        /// Labels for the settings dialogue. MessageOkPanel receives them together with actionList,
        /// so entry i here must line up with the i-th action added in InitEvent.
        /// </summary>
        private List<string> buttonList = new List<string> {"继续游戏","重新开局","返回大厅" };

        private List<System.Action> actionList = new List<Action>();
        public StandardGamePanel()
        {

        }
        /// <summary>
        /// Looks up fixed child paths of the panel prefab and attaches the sub-view components at
        /// runtime, so renaming a prefab child breaks the matching Find. Each sub-view gets
        /// m_BelondPanel through Instantiation, and the card template under the scroll content
        /// seeds the recycle pool.
        /// </summary>
        public override void InitComponent()
        {
            base.InitComponent();
            m_Btn1 = m_Transform.Find("root/ButtonRoot/btn01").gameObject;
            m_Btn2 = m_Transform.Find("root/ButtonRoot/btn02").gameObject;
            m_Btn3 = m_Transform.Find("root/ButtonRoot/btn03").gameObject;
            m_zibao = m_Transform.Find("root/ButtonRoot/zibao").gameObject;

            m_BtnText1 = m_Transform.Find("root/ButtonRoot/btn01/select/Text").GetComponent<Text>();
            m_BtnText2 = m_Transform.Find("root/ButtonRoot/btn02/select/Text").GetComponent<Text>();
            m_BtnText3 = m_Transform.Find("root/ButtonRoot/btn03/select/Text").GetComponent<Text>();
            mDeadShowComponent = m_Transform.Find("root/PageRoot/Yewanjieguo").gameObject.AddComponent<NightDeadShowComponent>();
            mDeadShowComponent.Instantiation(m_BelondPanel);
            m_daozeiOperate = m_Transform.Find("root/PageRoot/DaoZeiSelect").gameObject.AddComponent<DaoZeiOperateComponent>();
            mLoverIdentityComponent = m_Transform.Find("root/PageRoot/QingLvShow").gameObject.AddComponent<CheckLoverIdentityComponent>();
            mLoverIdentityComponent.Instantiation(m_BelondPanel);
            m_daozeiOperate.Instantiation(m_BelondPanel);
            m_objSettingBtn = m_Transform.Find("root/setting").gameObject;


            m_mask = m_Transform.Find("root/Mask").GetComponent<RawImage>();

            m_title = m_Transform.Find("root/BackGround/title").GetComponent<Text>();


            m_showIdentityConponent = m_Transform.Find("root/PageRoot/PlayerShow").gameObject.AddComponent<CheckPlayerIdentityComponent>();
            m_checkGoodIdenityComponent = m_Transform.Find("root/PageRoot/GoodPlayerShow").gameObject.AddComponent<CheckPlayerGoodIdentityComponent>();
            gameEndPanel = m_Transform.Find("root/PageRoot/GameEnd").gameObject.AddComponent<GameEndPanel>();
            gameEndPanel.Instantiation(m_BelondPanel);
            m_showIdentityConponent.Instantiation(m_BelondPanel);
            m_checkGoodIdenityComponent.Instantiation(m_BelondPanel);
            m_scroll = m_Transform.Find("root/Scroll View").GetComponent<ScrollRect>();
            var itemObj = m_Transform.Find("root/Scroll View/Viewport/Content/palyerItem").gameObject;
            // AllShowItemList holds the cards currently on screen. Update recycles a card once its
            // role has been revealed, so start and qinglvqueren treat any card still listed as a
            // player who has not looked.
            playerItemCachePool = new UIRecycleCachePool<StandardGameCorePlayerItem>(itemObj);
        }
        /// <summary>
        /// Entry point for a new round: takes the role window length from settings, then resets
        /// everything into the identity-check stage.
        /// </summary>
        public void Show()
        {
            roleOperateTime = GameSetting.Speed;
            initLook();
        }

        /// <summary>
        /// Binds the three slots, the zibao button and the settings button to their handlers.
        /// </summary>
        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(m_Btn1).OnClick = btn1;
            UIEventTriggerListener.Get(m_Btn2).OnClick = btn2;
            UIEventTriggerListener.Get(m_Btn3).OnClick = btn3;
            UIEventTriggerListener.Get(m_zibao).OnClick = zibao;
            UIEventTriggerListener.Get(m_objSettingBtn).OnClick = setting;
            // Added in the same order as buttonList: backGame, resetStart, backHall. setting pairs
            // the two lists by position.
            actionList.Add(backGame);
            actionList.Add(resetStart);
            actionList.Add(backHall);
        }
        /// <summary>
        /// Drives the long-press reveal, and only in the CheckIdentity or Qinglv stage while
        /// checkPlayerCard has set b_isPress. Once curTime reaches allTime, the role card is shown
        /// in CheckIdentity, or the lover view in Qinglv. The pressed card is then recycled and the
        /// press state reset, so the next hold starts from zero.
        /// </summary>
        public void Update()
        {
            if (b_isPress == true)
            {
                if (GameDataManager.Instance.CurGameSetp == GameStatues.CheckIdentity || GameDataManager.Instance.CurGameSetp == GameStatues.Qinglv)
                {
                    m_curPressItem.ShowTimer(curTime / allTime);
                    if (curTime >= allTime)
                    {
                        if (m_curPressItem != null)
                        {
                            if (GameDataManager.Instance.CurGameSetp == GameStatues.CheckIdentity)
                            {
                                ShowPlayerCard();
                            }

                            else
                            {
                                ShowQingLvCard();
                            }
                            // Recycling hides this player's card, which is what later marks them
                            // as having looked.
                            playerItemCachePool.RecycleItem(m_curPressItem);
                            m_curPressItem = null;
                            b_isPress = false;
                            curTime = 0;
                        }
                    }
                    else
                    {
                        curTime += Time.deltaTime;
                    }

                }

            }
        }

        private void btn3(GameObject obj)
        {
            btn3Function();
        }

        private void btn2(GameObject obj)
        {
            btn2Function();
        }

        private void btn1(GameObject obj)
        {
            btn1Function();
        }

        /// <summary>
        /// Press and release handler during the two look stages. A press records the card and
        /// starts the Update timer. Releasing before the second is up resets the bar and forgets
        /// the card, so a reveal needs one unbroken hold.
        /// </summary>
        private void checkPlayerCard(bool isPress, GameObject obj)
        {
            if (GameDataManager.Instance.CurGameSetp == GameStatues.CheckIdentity || GameDataManager.Instance.CurGameSetp == GameStatues.Qinglv)
            {
                if (isPress)
                {
                    m_curPressItem = obj.GetComponent<StandardGameCorePlayerItem>();
                }
                else
                {
                    curTime = 0;
                    m_curPressItem.ShowTimer(0);
                    m_curPressItem = null;
                }
                b_isPress = isPress;
            }
        }
        /// <summary>
        /// Click handler for choosing targets, ignored during the look stages. Selection is
        /// first-in-first-out and capped at MaxSelect. With MaxSelect 2, clicking A, B and then C
        /// deselects A and leaves [B, C]. Clicking a card already selected does nothing. With
        /// MaxSelect 0 every click is ignored, which is how closed steps block picking.
        /// </summary>
        private void selectPlayerCard(GameObject obj)
        {
            if (GameDataManager.Instance.CurGameSetp == GameStatues.CheckIdentity || GameDataManager.Instance.CurGameSetp == GameStatues.Qinglv)
            {
                return;
            }
            StandardGameCorePlayerItem item = obj.GetComponent<StandardGameCorePlayerItem>();
            if (m_curSelectPlayer.Contains(item))
            {
                return;
            }
            if (MaxSelect == 0)
            {
                return;
            }
            item.Select(true);
            if (m_curSelectPlayer.Count >= MaxSelect)
            {
                m_curSelectPlayer[0].Select(false);
                m_curSelectPlayer.RemoveAt(0);
            }
            m_curSelectPlayer.Add(item);
        }

        /// <summary>
        /// Unhighlights and forgets every selected card and sets MaxSelect to 0. No card can be
        /// picked until the next playerOn sets a new limit.
        /// </summary>
        private void clearAllSelect()
        {
            for (int i = 0; i < m_curSelectPlayer.Count; ++i)
            {
                m_curSelectPlayer[i].Select(false);
            }
            m_curSelectPlayer.Clear();
            MaxSelect = 0;
        }

        /// <summary>
        /// Plays the reveal sound and opens the role card for the pressed player. Update calls this
        /// before it recycles the card and clears m_curPressItem.
        /// </summary>
        private void ShowPlayerCard()
        {
            AudioManager.Instance.PlaySound("showPlayer");
            if (m_curPressItem != null)
            {
                m_showIdentityConponent.Show(m_curPressItem.m_data.RoleInfo, true);
            }
        }
        private void ShowQingLvCard()
        {
            AudioManager.Instance.PlaySound("showPlayer");
            if (m_curPressItem != null)
            {
                mLoverIdentityComponent.Show(m_curPressItem.m_data);
            }
        }


        /// <summary>
        /// Hides all three slots and drops their Actions, so a handler from a finished step cannot
        /// fire.
        /// </summary>
        private void hideButton()
        {
            m_Btn1.CustomSetActive(false);
            m_Btn2.CustomSetActive(false);
            m_Btn3.CustomSetActive(false);
            btn1Function = null;
            btn2Function = null;
            btn3Function = null;
        }

        /// <summary>
        /// One-action layout. Only the middle slot is shown and wired; the outer Actions keep what
        /// they held, but their buttons are hidden.
        /// </summary>
        private void setOneButton(Action b2Function, string btn2Tex)
        {
            btn2Function = b2Function;
            m_BtnText2.text = btn2Tex;
            m_Btn1.CustomSetActive(false);
            m_Btn2.CustomSetActive(true);
            m_Btn3.CustomSetActive(false);
        }
        private void setTwoButton(Action b1Function, string btnTex, Action b3Function, string btn3Tex)
        {
            btn1Function = b1Function;
            m_BtnText1.text = btnTex;
            btn3Function = b3Function;
            m_BtnText3.text = btn3Tex;
            m_Btn1.CustomSetActive(true);
            m_Btn2.CustomSetActive(false);
            m_Btn3.CustomSetActive(true);
        }
        /// <summary>
        /// Three-action layout used by nvwu when both options are open.
        /// </summary>
        private void setThreeButton(Action b1Function, string btnTex, Action b2Function, string btn2Tex, Action b3Function, string btn3Tex)
        {
            btn1Function = b1Function;
            m_BtnText1.text = btnTex;
            btn2Function = b2Function;
            m_BtnText2.text = btn2Tex;
            btn3Function = b3Function;
            m_BtnText3.text = btn3Tex;
            m_Btn1.CustomSetActive(true);
            m_Btn2.CustomSetActive(true);
            m_Btn3.CustomSetActive(true);
        }

        /// <summary>
        /// Waits the given seconds, runs the optional callback, then clears IsWatting so gameLogic
        /// moves to its next step. The release happens even if a button already closed the step, so
        /// a timed role window lasts its full length. StopAllCoroutines cancels both the callback
        /// and the release.
        /// </summary>
        private IEnumerator OperateTimer(float time, Action callBack = null)
        {
            yield return new WaitForSeconds(time);
            if (callBack != null)
            {
                callBack();
            }
            GameDataManager.Instance.IsWatting = false;
        }

        /// <summary>
        /// Stops any clip still playing before starting the next, so announcements do not overlap.
        /// </summary>
        private void playyuyin(yuyin bobao)
        {

            if (AudioManager.Instance.isPlayering())
            {
                AudioManager.Instance.StopSound();
            }
            // The sound key is GameSetting.YuyinType joined with the yuyin member, so the voice
            // set follows YuyinType.
            AudioManager.Instance.PlaySound(GameSetting.YuyinType + bobao);
        }

        /// <summary>
        /// Opens a step. It sets the title, plays the voice, mutes the music, allows up to `select`
        /// picks and fades the mask clear over 1 s. A non-zero optime starts OperateTimer, which
        /// later runs endcallback and releases gameLogic. With 0 nothing is timed, and the step
        /// stays open until one of its button handlers moves the flow on.
        /// </summary>
        private void playerOn(string notice, yuyin yuyin, int select, float optime, Action endcallback)
        {
            m_title.text = notice;
            playyuyin(yuyin);
            // Music is silenced while a step is open; gameLogic raises it again (0.2 to 0.5)
            // before the next announcement.
            GameSetting.ModifyMusicVolume(0f);
            MaxSelect = select;
            m_mask.DOColor(new Color(1, 1, 1, 0), 1f);
            if (optime != 0)
            {
                StartCoroutine(OperateTimer(optime, endcallback));
            }
        }
        /// <summary>
        /// Closes a night step: clears the picks, covers the screen and hides the buttons. It
        /// leaves IsWatting unchanged, so the flow still waits for the step's OperateTimer.
        /// </summary>
        private void playerOff(string notice)
        {
            m_title.text = notice;
            clearAllSelect();
            MaxSelect = 0;
            m_mask.DOColor(new Color(1, 1, 1, 1), 1f);
            hideButton();
        }

        /// <summary>
        /// Closes a day step without touching the mask, and releases gameLogic directly by clearing
        /// IsWatting.
        /// </summary>
        private void dayPlayerOff()
        {
            m_title.text = string.Empty;
            clearAllSelect();
            MaxSelect = 0;
            hideButton();
            GameDataManager.Instance.IsWatting = false;
        }

        /// <summary>
        /// Separate wait flag for the toupiaochuli coroutine. Its substeps can finish without
        /// releasing gameLogic, which is parked on IsWatting at the same time.
        /// </summary>
        private bool iswaitting = true;
        /// <summary>
        /// Like dayPlayerOff, but it releases only toupiaochuli, through iswaitting.
        /// </summary>
        private void dayPlayerOff2()
        {
            m_title.text = string.Empty;
            clearAllSelect();
            MaxSelect = 0;
            hideButton();
            iswaitting = false;
        }

        private void initLook()
        {
            resetGame();

        }


        /// <summary>
        /// Confirm handler for the look stage. Each card still listed belongs to a player who has
        /// not held it for the full second; their names are shown in a dialogue and the game does
        /// not start. Otherwise the cards are rebuilt for play, the stage moves to GameStart and
        /// the first gameLogic loop begins.
        /// </summary>
        private void start()
        {
            //判断是否所有人都查看了角色
            if (playerItemCachePool.AllShowItemList.Count > 0)
            {
                StringBuilder notLook = new StringBuilder();
                for (int i = 0; i < playerItemCachePool.AllShowItemList.Count; ++i)
                {
                    notLook.Append(string.Format("[{0}]", playerItemCachePool.AllShowItemList[i].m_data.PlayerInfo.Name));
                }
                UIPanelManager.ShowDialogue(string.Format("玩家{0}未查看身份！", notLook));
                return;
            }

            GameDataManager.Instance.CurGameSetp = GameStatues.GameStart;
            initPlayerItem();
            hideButton();
            StartCoroutine(gameLogic());
            // The game's cost is taken off on each game start.
            GameSetting.Zuanshi -= GameSetting.StandardGameZuan;
        }

        #region 逻辑
        /// <summary>
        /// Runs one night and day as a coroutine. Each step uses the same handshake: spin while
        /// IsWatting is true, set it true again, set the music volume, wait a fixed delay, then
        /// call the step method, whose timer or button clears IsWatting. Roles absent from the game
        /// are skipped. daozei, aisheng, qinglv and jingxuanjingzhang run only while NightNum is 1.
        /// The loop ends in gameNextNight, which starts it again unless the game is over.
        /// </summary>
        private IEnumerator gameLogic()
        {
            // Nightfall does not wait on IsWatting. The flag is set here so the first role step
            // waits for tianheile's own 10 s timer.
            m_title.text = UIString.tianhei;
            GameDataManager.Instance.IsWatting = true;
            yield return new WaitForSeconds(operateTime3);
            tianheile();
            // tianheile increments NightNum before these checks run, so the comparison sees the
            // current night's number.
            if (GameDataManager.Instance.IsHasRole(RoleData.daozei))
            {
                if (GameDataManager.Instance.NightNum == 1)
                {
                    while (GameDataManager.Instance.IsWatting)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    GameDataManager.Instance.IsWatting = true;
                    GameSetting.ModifyMusicVolume(0.3f);
                    yield return new WaitForSeconds(operateTime3);
                    daozei();
                }
            }
            if (GameDataManager.Instance.IsHasRole(RoleData.aisheng))
            {
                if (GameDataManager.Instance.NightNum == 1)
                {
                    while (GameDataManager.Instance.IsWatting)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    GameDataManager.Instance.IsWatting = true;
                    GameSetting.ModifyMusicVolume(0.3f);
                    yield return new WaitForSeconds(operateTime10);
                    aisheng();
                }
            }
            // qinglv is gated on aisheng being in the game, and it runs only after the aisheng
            // step has been released.
            if (GameDataManager.Instance.IsHasRole(RoleData.aisheng))
            {
                if (GameDataManager.Instance.NightNum == 1)
                {
                    while (GameDataManager.Instance.IsWatting)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    GameDataManager.Instance.IsWatting = true;
                    GameSetting.ModifyMusicVolume(0.3f);
                    yield return new WaitForSeconds(operateTime10);
                    qinglv();
                }
            }
            if (GameDataManager.Instance.IsHasRole(RoleData.shouwei))
            {
                while (GameDataManager.Instance.IsWatting)
                {
                    yield return new WaitForEndOfFrame();
                }
                GameDataManager.Instance.IsWatting = true;
                GameSetting.ModifyMusicVolume(0.4f);
                yield return new WaitForSeconds(operateTime10);
                shouwei();
            }
            if (GameDataManager.Instance.IsHasRole(RoleData.langren))
            {
                while (GameDataManager.Instance.IsWatting)
                {
                    yield return new WaitForEndOfFrame();
                }
                GameDataManager.Instance.IsWatting = true;
                GameSetting.ModifyMusicVolume(0.5f);
                yield return new WaitForSeconds(operateTime10);
                langren();
            }
            if (GameDataManager.Instance.IsHasRole(RoleData.nvwu))
            {
                while (GameDataManager.Instance.IsWatting)
                {
                    yield return new WaitForEndOfFrame();
                }
                GameDataManager.Instance.IsWatting = true;
                GameSetting.ModifyMusicVolume(0.5f);
                yield return new WaitForSeconds(operateTime10);
                nvwu();
            }
            if (GameDataManager.Instance.IsHasRole(RoleData.yuyanjia))
            {
                while (GameDataManager.Instance.IsWatting)
                {
                    yield return new WaitForEndOfFrame();
                }
                GameDataManager.Instance.IsWatting = true;
                GameSetting.ModifyMusicVolume(0.5f);
                yield return new WaitForSeconds(operateTime10);
                yuyanjia();
            }
            if (GameDataManager.Instance.IsHasRole(RoleData.chuidizhe))
            {
                while (GameDataManager.Instance.IsWatting)
                {
                    yield return new WaitForEndOfFrame();
                }
                GameDataManager.Instance.IsWatting = true;
                GameSetting.ModifyMusicVolume(0.4f);
                yield return new WaitForSeconds(operateTime10);
                mudizhe();
            }
            // Waits for the last night step to release before daybreak.
            while (GameDataManager.Instance.IsWatting)
            {
                yield return new WaitForEndOfFrame();
            }
            GameDataManager.Instance.IsWatting = true;
            GameSetting.ModifyMusicVolume(0.2f);
            yield return new WaitForSeconds(operateTime3);
            tianliangle();
            // jingxuanjingzhang runs only while NightNum is 1; on later days the flow goes
            // straight to the night result.
            if (GameDataManager.Instance.NightNum == 1)
            {
                while (GameDataManager.Instance.IsWatting)
                {
                    yield return new WaitForEndOfFrame();
                }
                GameDataManager.Instance.IsWatting = true;
                yield return new WaitForSeconds(operateTime3);
                jingxuanjingzhang();
            }
            while (GameDataManager.Instance.IsWatting)
            {
                yield return new WaitForEndOfFrame();
            }
            GameDataManager.Instance.IsWatting = true;
            yield return new WaitForSeconds(operatetime);
            // On a quiet night xuanbuyewanjieguo is released by a 5 s timer; otherwise the
            // dead-player flow releases it. fayan and toupiao below wait for their buttons.
            xuanbuyewanjieguo();
            while (GameDataManager.Instance.IsWatting)
            {
                yield return new WaitForEndOfFrame();
            }
            GameDataManager.Instance.IsWatting = true;
            yield return new WaitForSeconds(operatetime);
            fayan();
            while (GameDataManager.Instance.IsWatting)
            {
                yield return new WaitForEndOfFrame();
            }
            GameDataManager.Instance.IsWatting = true;
            yield return new WaitForSeconds(operateTime3);
            toupiao();
            while (GameDataManager.Instance.IsWatting)
            {
                yield return new WaitForEndOfFrame();
            }
            GameDataManager.Instance.IsWatting = true;
            // After the vote path clears IsWatting, the flag is set again before handing over to
            // gameNextNight.
            gameNextNight();
        }

        /// <summary>
        /// Checks for a winner after the day. If there is none, it stops every coroutine and starts
        /// gameLogic afresh, so a single loop runs for the new night.
        /// </summary>
        private void gameNextNight()
        {
            m_zibao.CustomSetActive(false);
            GameResult result;
            GameLogic.GameIsEnd(out result);
            if (result.IsEnd)
            {
                m_title.text = UIString.gameover;
                playyuyin(yuyin.gameover);
                GameOver();
                StopAllCoroutines();
            }
            else
            {
                StopAllCoroutines();
                StartCoroutine(gameLogic());
            }
        }


        /// <summary>
        /// Begins a night. It counts the night, clears the previous night's status through
        /// GameLogic.ClearNightStatus, resets the zibao state and the buttons, and fades the mask
        /// to opaque over 3 s.
        /// </summary>
        private void tianheile()
        {
            GameDataManager.Instance.NightNum++;
            GameLogic.ClearNightStatus();
            b_iszibao = false;
            m_zibao.CustomSetActive(false);
            hideButton();
            m_title.text = UIString.tianhei;
            playyuyin(yuyin.tianheile);
            this.MaxSelect = 0;
            this.m_mask.DOColor(new Color(1, 1, 1, 1), operateTime3);

            NativeHelp.ShowInterstitialAd();
            // Has no callback; it only clears IsWatting after 10 s, which lets the first role step
            // start.
            StartCoroutine(OperateTimer(operateTime10));



        }


        /// <summary>
        /// The daozei view opens only if that role can act (isCanOperate). The announcement and the
        /// timed window run either way, and daozeijieshu closes the view at timeout.
        /// </summary>
        private void daozei()
        {
            if (GameDataManager.Instance.isCanOperate(RoleData.daozei))
            {
                m_daozeiOperate.Show(daozeiselect);
            }
            playerOn(UIString.daozeiOn, yuyin.daozeizhengyan, 0, roleOperateTime, daozeijieshu);
        }

        /// <summary>
        /// A pick in the daozei view closes the step early; the timer still holds the flow until it
        /// runs out.
        /// </summary>
        private void daozeiselect()
        {
            playerOff(UIString.daozeiOff);
        }
        private void daozeijieshu()
        {
            playerOff(UIString.daozeiOff);
            playyuyin(yuyin.daozeibiyan);
            m_daozeiOperate.Hide();
        }

        /// <summary>
        /// Two picks are allowed, and the confirm button appears only when aisheng can act.
        /// </summary>
        private void aisheng()
        {
            playerOn(UIString.aoshenOn, yuyin.aishenzhengyan, 2, roleOperateTime, aishengjieshu);
            if (GameDataManager.Instance.isCanOperate(RoleData.aisheng))
            {
                setOneButton(selectqinglv, UIString.buttonok);
            }

        }

        private void aishengjieshu()
        {
            playerOff(UIString.aoshenOff);
            playyuyin(yuyin.aishenbiyan);
        }

        /// <summary>
        /// Marks the two selected players as IsQinglv. Any other count shows a dialogue and keeps
        /// the step open.
        /// </summary>
        private void selectqinglv()
        {
            if (m_curSelectPlayer.Count == 2)
            {
                for (int i = 0; i < m_curSelectPlayer.Count; ++i)
                {
                    m_curSelectPlayer[i].m_data.IsQinglv = true;
                }
                playerOff(UIString.aoshenOff);
            }
            else
            {
                UIPanelManager.ShowDialogue("请选择两个玩家成为情侣");
            }
        }

        /// <summary>
        /// Untimed lover check. It switches to the Qinglv stage, so long-pressing a card opens the
        /// lover view instead of the role card.
        /// </summary>
        private void qinglv()
        {
            playerOn(UIString.querenqinglvOn, yuyin.checklover, 1, 0, null);
            setOneButton(qinglvqueren, UIString.buttonok2);
            GameDataManager.Instance.CurGameSetp = GameStatues.Qinglv;
        }
        /// <summary>
        /// Confirm for the lover check. Like start, it refuses while any card has not been held.
        /// Otherwise it restores the cards, closes the step and releases gameLogic itself, since no
        /// timer was started.
        /// </summary>
        private void qinglvqueren()
        {
            if (playerItemCachePool.AllShowItemList.Count > 0)
            {
                StringBuilder notLook = new StringBuilder();
                for (int i = 0; i < playerItemCachePool.AllShowItemList.Count; ++i)
                {
                    notLook.Append(string.Format("[{0}]", playerItemCachePool.AllShowItemList[i].m_data.PlayerInfo.Name));
                }
                UIPanelManager.ShowDialogue(string.Format("玩家{0}未查看身份！", notLook));
                return;
            }
            initPlayerItem();
            playerOff(UIString.querenqinglvOff);
            GameDataManager.Instance.CurGameSetp = GameStatues.ShowWei;
            GameDataManager.Instance.IsWatting = false;
        }

        /// <summary>
        /// b_defenceIsSelect is reset each night so shouweibiyan can tell whether a pick was made.
        /// </summary>
        private void shouwei()
        {
            b_defenceIsSelect = false;
            playerOn(UIString.shouweiOn, yuyin.shouwuzhengyan, 1, roleOperateTime, shouweibiyan);
            if (GameDataManager.Instance.isCanOperate(RoleData.shouwei))
            {
                setOneButton(shouhuwanjia, UIString.buttonshou);
            }
            GameDataManager.Instance.CurGameSetp = GameStatues.ShowWei;
        }

        /// <summary>
        /// Timeout close. If no pick was made this night, LastDefence is cleared so any player may
        /// be chosen next night.
        /// </summary>
        private void shouweibiyan()
        {
            if(!b_defenceIsSelect)
            {
                GameDataManager.Instance.LastDefence = null;
            }
            playerOff(UIString.shouweiOff);
            playyuyin(yuyin.shouweibiyan);
        }

        /// <summary>
        /// Accepts exactly one pick and refuses the player in LastDefence. Example: guarding P on
        /// night 1 and picking P again on night 2 shows a dialogue. Skipping night 2 clears
        /// LastDefence, so P is allowed on night 3.
        /// </summary>
        private void shouhuwanjia()
        {
            if (m_curSelectPlayer.Count == 1)
            {
                if (m_curSelectPlayer[0].m_data == GameDataManager.Instance.LastDefence)
                {
                    UIPanelManager.ShowDialogue("连续两局不能守护同一个玩家！");
                    return;
                }
                GameDataManager.Instance.LastDefence = m_curSelectPlayer[0].m_data;
                for (int i = 0; i < m_curSelectPlayer.Count; ++i)
                {
                    m_curSelectPlayer[i].m_data.IsShouHu = true;
                }
                b_defenceIsSelect = true;
                playerOff(UIString.shouweiOff);
            }
            else
            {
                UIPanelManager.ShowDialogue("请选择守护一个玩家！");
            }

        }

        /// <summary>
        /// One pick; langrensharen sets IsKill on it, and nvwu reads that flag later.
        /// </summary>
        private void langren()
        {
            playerOn(UIString.langrenOn, yuyin.langrenzhengyan, 1, roleOperateTime, langrenbiyan);
            setOneButton(langrensharen, UIString.buttonyao);
        }

        private void langrenbiyan()
        {
            playerOff(UIString.langrenOff);
            playyuyin(yuyin.langrenbiyan);
        }

        private void langrensharen()
        {
            if (m_curSelectPlayer.Count == 1)
            {
                for (int i = 0; i < m_curSelectPlayer.Count; ++i)
                {
                    m_curSelectPlayer[i].m_data.IsKill = true;
                }
                playerOff(UIString.langrenOff);

            }
            else
            {
                UIPanelManager.ShowDialogue("请选择要杀的对象！");
            }
        }

        /// <summary>
        /// Chooses the buttons from GameLogic.NvWuIsNeedJIu and the two stocks isHasYao and
        /// isHasDu. With both stocks and NvWuIsNeedJIu true, nvwujiu, nvwudu and nvwubuzuo are all
        /// offered and the IsKill card shows its ShowJIu mark. With only isHasDu, nvwudu and
        /// nvwubuzuo are offered. When NvWuIsNeedJIu is false, nvwujiu is never offered. If nvwu
        /// cannot act, no buttons appear and only the timer closes the step.
        /// </summary>
        private void nvwu()
        {
            playerOn(UIString.nvwuOn, yuyin.nvwuzhengyan, 1, roleOperateTime, nvuwbiyan);
            if (GameDataManager.Instance.isCanOperate(RoleData.nvwu))
            {
                string btn2Str = "毒";
                string btnStr = "救";
                string btn3Str = UIString.buttonno;
                if (GameLogic.NvWuIsNeedJIu())
                {
                    if (GameDataManager.Instance.isHasDu && GameDataManager.Instance.isHasYao)
                    {
                        setThreeButton(nvwujiu, btnStr, nvwudu, btn2Str, nvwubuzuo, btn3Str);
                        // The target is the first shown card with IsKill. nvuwbiyan removes the
                        // mark again.
                        var killPlayer = playerItemCachePool.AllShowItemList.Find(x => x.m_data.IsKill);
                        if (killPlayer != null)
                        {
                            killPlayer.ShowJIu(true);
                        }
                    }
                    else if (!GameDataManager.Instance.isHasDu && GameDataManager.Instance.isHasYao)
                    {
                        setTwoButton(nvwujiu, btnStr, nvwubuzuo, btn3Str);
                        var killPlayer = playerItemCachePool.AllShowItemList.Find(x => x.m_data.IsKill);
                        if (killPlayer != null)
                        {
                            killPlayer.ShowJIu(true);
                        }
                    }

                    else if (GameDataManager.Instance.isHasDu && !GameDataManager.Instance.isHasYao)
                    {
                        setTwoButton(nvwudu, btn2Str, nvwubuzuo, btn3Str);
                    }
                    else
                    {
                        setOneButton(nvwubuzuo, btn3Str);
                    }
                }
                else
                {
                    if (GameDataManager.Instance.isHasDu)
                    {
                        setTwoButton(nvwudu, btn2Str, nvwubuzuo, btn3Str);
                    }
                    else
                    {
                        setOneButton(nvwubuzuo, btn3Str);
                    }
                }

            }
        }

        /// <summary>
        /// Needs exactly one pick. Sets IsDu on it and spends isHasDu, so later nights offer only
        /// the other options.
        /// </summary>
        private void nvwudu()
        {
            if (m_curSelectPlayer.Count == 1)
            {
                for (int i = 0; i < m_curSelectPlayer.Count; ++i)
                {
                    m_curSelectPlayer[i].m_data.IsDu = true;
                }
                GameDataManager.Instance.isHasDu = false;
                playerOff(UIString.nvwuOff);
            }
            else
            {
                UIPanelManager.ShowDialogue("请选择毒的对象！");
            }
        }

        /// <summary>
        /// Needs no pick, because the target is the IsKill card. Spends isHasYao and sets IsYao on
        /// that player.
        /// </summary>
        private void nvwujiu()
        {
            var killPlayer = playerItemCachePool.AllShowItemList.Find(x => x.m_data.IsKill);
            if (killPlayer != null)
            {
                killPlayer.m_data.IsYao = true;
            }
            GameDataManager.Instance.isHasYao = false;
            playerOff(UIString.nvwuOff);
        }

        private void nvwubuzuo()
        {
            playerOff(UIString.nvwuOff);
        }

        /// <summary>
        /// Timeout close for nvwu. Besides the shared close, it removes the ShowJIu mark from the
        /// IsKill card.
        /// </summary>
        private void nvuwbiyan()
        {
            playerOff(UIString.nvwuOff);
            playyuyin(yuyin.nvwubiyan);
            var killPlayer = playerItemCachePool.AllShowItemList.Find(x => x.m_data.IsKill);
            if (killPlayer != null)
            {
                killPlayer.ShowJIu(false);
            }
        }

        private void yuyanjia()
        {
            playerOn(UIString.yuyanjiaOn, yuyin.yuyanjiazhengyan, 1, roleOperateTime, yuyanjiabiyan);
            if (GameDataManager.Instance.isCanOperate(RoleData.yuyanjia))
            {
                setOneButton(yanren, UIString.buttonyu);
            }

        }
        /// <summary>
        /// Opens the good-identity view for the one picked player. yuyanjiacall closes the step
        /// when that view calls back.
        /// </summary>
        private void yanren()
        {
            if (m_curSelectPlayer.Count == 1)
            {
                m_checkGoodIdenityComponent.Show(m_curSelectPlayer[0].m_data.RoleInfo, yuyanjiacall);
            }
            else
            {
                UIPanelManager.ShowDialogue("请选择要验的对象");
            }
        }

        private void yuyanjiacall()
        {
            playerOff(UIString.yuyanjiaOff);
        }

        /// <summary>
        /// Timeout close. Hides the view in case it is still open.
        /// </summary>
        private void yuyanjiabiyan()
        {
            m_checkGoodIdenityComponent.Hide();
            playerOff(UIString.yuyanjiaOff);
            playyuyin(yuyin.yuyanjiabiyan);
        }

        /// <summary>
        /// Two picks; chuidi marks both as IsChuiDi.
        /// </summary>
        private void mudizhe()
        {
            playerOn(UIString.mudizheOn, yuyin.chuidezhezhengyan, 2, roleOperateTime, chuidizhebiyan);
            if (GameDataManager.Instance.isCanOperate(RoleData.chuidizhe))
            {
                setOneButton(chuidi, UIString.buttonmi);
            }
        }

        private void chuidi()
        {
            if (m_curSelectPlayer.Count == 2)
            {
                for (int i = 0; i < m_curSelectPlayer.Count; ++i)
                {
                    m_curSelectPlayer[i].m_data.IsChuiDi = true;
                }
                playerOff(UIString.mudizheOff);
            }
            else
            {
                UIPanelManager.ShowDialogue("请选择蛊惑的对象！");
            }
        }
        private void chuidizhebiyan()
        {
            playerOff(UIString.mudizheOff);
            playyuyin(yuyin.chuidizhebiyan);
        }

        /// <summary>
        /// Daybreak: clears the mask and holds the flow for 5 s through OperateTimer. No picks are
        /// allowed.
        /// </summary>
        private void tianliangle()
        {
            playerOn(UIString.tianliangle, yuyin.tianliangle, 0, operateTime5, null);
        }

        /// <summary>
        /// Untimed. The flow continues only when jingxuanjieguo accepts one pick and calls
        /// dayPlayerOff.
        /// </summary>
        private void jingxuanjingzhang()
        {
            playerOn(UIString.xuanjingzhangOn, yuyin.xuanjingzhang, 1, 0, null);
            setOneButton(jingxuanjieguo, UIString.buttonrenming);

        }
        private void jingxuanjieguo()
        {
            if (m_curSelectPlayer.Count == 1)
            {
                for (int i = 0; i < m_curSelectPlayer.Count; ++i)
                {
                    m_curSelectPlayer[i].m_data.IsJIngZhang = true;
                    m_curSelectPlayer[i].ShowJIngzhang(true);
                }
                dayPlayerOff();

            }
            else
            {
                UIPanelManager.ShowDialogue("请选择警长！");
            }
        }

        /// <summary>
        /// Announces the night result from GameLogic.NightDeadPlayer. With nobody dead, the zibao
        /// button appears and the flow is released after 5 s. Otherwise the dead view opens, and
        /// yewanjieguoend continues when it closes.
        /// </summary>
        private void xuanbuyewanjieguo()
        {
            List<GamePlayerData> deadPlayer = GameLogic.NightDeadPlayer();
            if (deadPlayer == null || deadPlayer.Count == 0)
            {
                playyuyin(yuyin.zuowanpinganye);
                m_zibao.CustomSetActive(true);
                StartCoroutine(OperateTimer(operateTime5, dayPlayerOff));
            }
            else
            {
                m_title.text = UIString.buttonokcanku;
                playyuyin(yuyin.zuowansideshi);
                mDeadShowComponent.Show(yewanjieguoend);
            }

        }

        /// <summary>
        /// Continuation after the dead view. It marks and recycles each dead player's card, checks
        /// for a winner, then picks the follow-up. A dead IsJIngZhang player leads to
        /// yijiaojinzhang, with nieren queued through yijiaoendcallback if a lieren died without
        /// IsDu. Without one, a dead lieren not marked IsDu goes straight to nieren. In every other
        /// case gameLogic is released.
        /// </summary>
        private void yewanjieguoend()
        {
            m_title.text = string.Empty;
            clearAllSelect();
            MaxSelect = 0;
            hideButton();
            m_zibao.CustomSetActive(true);
            List<GamePlayerData> dead = GameLogic.NightDeadPlayer();
            if (dead == null || dead.Count == 0)
            {
                GameDataManager.Instance.IsWatting = false;
            }
            else
            {
                for (int i = 0; i < dead.Count; ++i)
                {
                    // Cards are matched by PlayerInfo, so a dead player whose card is no longer
                    // shown is skipped.
                    var itemObj = playerItemCachePool.AllShowItemList.Find(x => x.m_data.PlayerInfo == dead[i].PlayerInfo);
                    if (itemObj != null)
                    {
                        itemObj.Dead();
                        playerItemCachePool.RecycleItem(itemObj);
                    }
                }
            }


            #region 特殊判断
            // A winner stops everything here, before any follow-up step can open.
            GameResult result;
            GameLogic.GameIsEnd(out result);
            //首先判断扩大游戏是否结束
            if (result.IsEnd)
            {
                m_title.text = UIString.gameover;
                playyuyin(yuyin.gameover);
                GameOver();
                StopAllCoroutines();
                return;
            }
            if (dead.Find(x => x.IsJIngZhang) != null)
            {
                var lieren = dead.Find(x => x.RoleInfo.Rid == RoleData.lieren);
                if (lieren != null && !lieren.IsDu)
                {
                    yijiaoendcallback = nieren;
                    yijiaojinzhang();
                }
                else
                {
                    yijiaojinzhang();
                }

            }
            else
            {
                // No sheriff among the dead: the hunter shoots at once, unless poisoned.
                var lieren = dead.Find(x => x.RoleInfo.Rid == RoleData.lieren);
                if (lieren != null && !lieren.IsDu)
                {
                    nieren();
                }
                else
                {
                    GameDataManager.Instance.IsWatting = false;
                }

            }
            #endregion
        }
        /// <summary>
        /// Untimed one-pick step with two choices: nierenkaiqiang shoots the pick, and
        /// lierennothing declines.
        /// </summary>
        private void nieren()
        {
            playerOn(UIString.nieren, yuyin.lierenkiaqiang, 1, 0, null);
            setTwoButton(nierenkaiqiang, UIString.buttonkaiqiang, lierennothing, UIString.buttonniothing);

        }

        /// <summary>
        /// Declining ends the step. After a zibao the rest of the day is dropped and a new night
        /// starts; otherwise gameLogic resumes.
        /// </summary>
        private void lierennothing()
        {
            if (b_iszibao)
            {
                dayPlayerOff();
                StopAllCoroutines();
                StartCoroutine(gameLogic());
            }
            else
            {
                dayPlayerOff();
            }
        }
        /// <summary>
        /// Shoots the one picked player and, if they are IsQinglv, also kills the other IsQinglv
        /// card still shown. Then it checks for a winner. If an IsJIngZhang player died, the
        /// handover opens next. After a zibao a new night starts; otherwise gameLogic resumes.
        /// </summary>
        private void nierenkaiqiang()
        {
            if (m_curSelectPlayer.Count == 1)
            {
                //死亡处理
                m_curSelectPlayer[0].Qaingsha();
                // The shot card is recycled before the lover search, so the Find below looks only
                // among cards still shown.
                playerItemCachePool.RecycleItem(m_curSelectPlayer[0]);
                // m_data is still read after recycling; these flags belong to the shot player.
                bool appearJingZhang = m_curSelectPlayer[0].m_data.IsJIngZhang;
                if (m_curSelectPlayer[0].m_data.IsQinglv)
                {
                    var lover = playerItemCachePool.AllShowItemList.Find(x => x.m_data.IsQinglv);
                    if (lover != null)
                    {
                        lover.Dead();
                        playerItemCachePool.RecycleItem(lover);
                        if (appearJingZhang == false)
                        {
                            appearJingZhang = lover.m_data.IsJIngZhang;
                        }
                    }
                }

                GameResult result;
                GameLogic.GameIsEnd(out result);
                if (result.IsEnd)
                {
                    m_title.text = UIString.gameover;
                    playyuyin(yuyin.gameover);
                    GameOver();
                    StopAllCoroutines();
                }
                else
                {
                    if (appearJingZhang)
                    {
                        yijiaojinzhang();
                    }
                    else if (b_iszibao)
                    {
                        dayPlayerOff();
                        StopAllCoroutines();
                        StartCoroutine(gameLogic());
                    }
                    else
                    {
                        dayPlayerOff();
                        GameDataManager.Instance.IsWatting = false;
                    }
                }
            }
            else
            {
                UIPanelManager.ShowDialogue("请选择带走的玩家");
            }
        }

        /// <summary>
        /// Last-words step run only from toupiaochuli. Its end releases iswaitting, not IsWatting.
        /// </summary>
        private void yiyan2()
        {
            playerOn(UIString.yiyan, yuyin.yiyan, 0, 0, null);
            setOneButton(yiyanjieshu2, UIString.yiyanend);
        }

        private void yiyanjieshu2()
        {
            dayPlayerOff2();
            playyuyin(yuyin.yiyanjieshu);
        }

        /// <summary>
        /// Speaking turn: untimed, with no picks. fayanjieshu releases gameLogic.
        /// </summary>
        private void fayan()
        {
            playerOn(UIString.fayan, yuyin.fayan, 0, 0, null);
            setOneButton(fayanjieshu, UIString.buttonfayanend);
        }

        private void fayanjieshu()
        {
            dayPlayerOff();
            playyuyin(yuyin.fayanjieshu);
        }

        /// <summary>
        /// Vote step: one pick, confirmed by toupiaojieguo.
        /// </summary>
        private void toupiao()
        {
            playerOn(UIString.toupiao, yuyin.toupiao, 1, 0, null);
            setOneButton(toupiaojieguo, UIString.buttontoupiao);
        }



        /// <summary>
        /// Removes the voted player and, if they are IsQinglv, the other IsQinglv card. It collects
        /// three follow-ups from either player: the handover for IsJIngZhang, nieren for a lieren,
        /// and yiyan2 for a RoleInfo.Rid of 1001. It then checks for a winner before running them.
        /// </summary>
        private void toupiaojieguo()
        {
            if (m_curSelectPlayer.Count == 1)
            {
                //死亡处理
                m_curSelectPlayer[0].Dead();
                playerItemCachePool.RecycleItem(m_curSelectPlayer[0]);
                bool appearJingZhang = m_curSelectPlayer[0].m_data.IsJIngZhang;
                bool lieren = m_curSelectPlayer[0].m_data.RoleInfo.Rid == RoleData.lieren;
                bool yiyan = m_curSelectPlayer[0].m_data.RoleInfo.Rid == 1001;
                if (m_curSelectPlayer[0].m_data.IsQinglv)
                {
                    var lover = playerItemCachePool.AllShowItemList.Find(x => x.m_data.IsQinglv);
                    if (lover != null)
                    {
                        lover.Dead();
                        playerItemCachePool.RecycleItem(lover);
                        if (appearJingZhang == false)
                        {
                            appearJingZhang = lover.m_data.IsJIngZhang;
                        }

                        if (lieren == false)
                        {
                            lieren = lover.m_data.RoleInfo.Rid == RoleData.lieren;
                        }
                        if (yiyan == false)
                        {
                            yiyan = lover.m_data.RoleInfo.Rid == 1001;
                        }
                    }
                }

                // zibao is no longer offered once the vote is done.
                m_zibao.CustomSetActive(false);
                GameResult result;
                GameLogic.GameIsEnd(out result);
                if (result.IsEnd)
                {
                    m_title.text = UIString.gameover;
                    playyuyin(yuyin.gameover);

                    GameOver();
                    StopAllCoroutines();
                }
                else
                {
                    // Picks are cleared before the follow-ups, so each follow-up starts with an
                    // empty selection.
                    clearAllSelect();
                    StartCoroutine(toupiaochuli(lieren, yiyan, appearJingZhang));
                }
            }
            else
            {
                UIPanelManager.ShowDialogue("请选择被投票出局玩家");
            }
        }

        /// <summary>
        /// Runs the vote follow-ups in a fixed order: handover, then last words, then nieren or
        /// release. The first two wait on iswaitting, so gameLogic stays parked on IsWatting until
        /// the final dayPlayerOff, or until the release inside nieren's handlers.
        /// </summary>
        private IEnumerator toupiaochuli(bool bnieren, bool byiyan, bool byijiaojinzhang)
        {
            if (byijiaojinzhang)
            {
                // Set before the handover, which clears it at once when it is skipped.
                iswaitting = true;
                yijiaojinzhang2();
                while (iswaitting)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            if (byiyan)
            {
                yiyan2();
                // Set after yiyan2, since opening that step leaves the flag unchanged;
                // yiyanjieshu2 clears it.
                iswaitting = true;
                while (iswaitting)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            if (bnieren)
            {
                nieren();
            }
            else
            {
                dayPlayerOff();
            }
        }

        /// <summary>
        /// zibao button. Stops every coroutine, including gameLogic and any pending timer, so the
        /// current day is dropped; zibaoend decides what comes next.
        /// </summary>
        private void zibao(GameObject obj)
        {
            StopAllCoroutines();
            playerOn(UIString.zibao, yuyin.zibao, 1, 0, null);
            setOneButton(zibaoend, UIString.buttonzibao);
            m_zibao.CustomSetActive(false);
        }

        /// <summary>
        /// Handover used after night deaths, nieren and zibao. yijiaojingzhanend continues from
        /// here.
        /// </summary>
        private void yijiaojinzhang()
        {
            playerOn(UIString.yijiaojingzhang, yuyin.yijiaojingzhang, 1, 0, null);
            setOneButton(yijiaojingzhanend, UIString.buttonrenming);
        }

        /// <summary>
        /// Marks the new holder's card. It then runs the queued yijiaoendcallback, or starts a new
        /// night after a zibao, or releases gameLogic.
        /// </summary>
        private void yijiaojingzhanend()
        {
            if (m_curSelectPlayer.Count == 1)
            {
                m_curSelectPlayer[0].ShowJIngzhang(true);
                if (yijiaoendcallback != null)
                {
                    yijiaoendcallback();
                    yijiaoendcallback = null;
                }
                else if (b_iszibao)
                {
                    dayPlayerOff();
                    StopAllCoroutines();
                    StartCoroutine(gameLogic());
                }
                else
                {
                    dayPlayerOff();
                }
            }
            else
            {
                UIPanelManager.ShowDialogue("请选择移交的对象");
            }
        }

        /// <summary>
        /// Handover on the vote path. It is skipped when LiveGamePlayers holds 3 or fewer, so
        /// toupiaochuli carries straight on.
        /// </summary>
        private void yijiaojinzhang2()
        {
            if (GameDataManager.Instance.LiveGamePlayers.Count <= 3)
            {
                iswaitting = false;
            }
            else
            {
                playerOn(UIString.yijiaojingzhang, yuyin.yijiaojingzhang, 1, 0, null);
                setOneButton(yijiaojingzhanend2, UIString.buttonrenming);
            }
        }

        /// <summary>
        /// Confirms the vote-path handover and releases toupiaochuli through dayPlayerOff2.
        /// </summary>
        private void yijiaojingzhanend2()
        {
            if (m_curSelectPlayer.Count == 1)
            {
                m_curSelectPlayer[0].ShowJIngzhang(true);
                dayPlayerOff2();
            }
            else
            {
                UIPanelManager.ShowDialogue("请选择移交的对象");
            }
        }

        /// <summary>
        /// Needs one pick. Sets b_iszibao so later handlers start a new night instead of resuming
        /// the dropped day, then removes the card and checks for a winner. If there is no winner, a
        /// lieren opens nieren and an IsJIngZhang player opens the handover. Anyone else leads
        /// straight to a new gameLogic loop.
        /// </summary>
        private void zibaoend()
        {
            if (m_curSelectPlayer.Count == 1)
            {
                // tianheile clears this flag at the next nightfall.
                b_iszibao = true;
                m_curSelectPlayer[0].Dead();
                playerItemCachePool.RecycleItem(m_curSelectPlayer[0]);
                //最后结果判定
                GameResult result;
                GameLogic.GameIsEnd(out result);
                if (result.IsEnd)
                {
                    m_title.text = UIString.gameover;
                    playyuyin(yuyin.gameover);
                    GameOver();
                    StopAllCoroutines();
                }
                else
                {

                    if (m_curSelectPlayer[0].m_data.RoleInfo.Rid == RoleData.lieren)
                    {
                        nieren();
                    }
                    else if (m_curSelectPlayer[0].m_data.IsJIngZhang)
                    {
                        yijiaojinzhang();
                    }
                    else
                    {
                        dayPlayerOff();
                        StopAllCoroutines();
                        StartCoroutine(gameLogic());
                    }


                }

            }
            else
            {
                UIPanelManager.ShowDialogue("请选择自爆玩家！");
            }
        }

        /// <summary>
        /// Opens the confirmation dialogue; buttonList labels and actionList handlers are paired by
        /// position.
        /// </summary>
        public void setting(GameObject obj)
        {
            //返回大厅
            UIPanelManager.Instance.ShowPanel<MessageOkPanel>(false, false).Show("返回大厅后，游戏配置将不在保存，如果玩家不变，可以选择重新开始！", buttonList, actionList);
        }
        /// <summary>
        /// Sets the title from the winning side, overwriting the gameover title its callers have
        /// just set; a WinType not listed keeps that title. Then it shows the end view and removes
        /// all buttons and picks.
        /// </summary>
        private void GameOver()
        {
            GameResult res;
            GameLogic.GameIsEnd(out res);
            switch (res.type)
            {
                case WinType.cuidizhe:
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

            gameEndPanel.Appear();
            clearAllSelect();
            MaxSelect = 0;
            hideButton();

        }
        /// <summary>
        /// Returns to the look stage. It stops every coroutine, resets the data through
        /// GameLogic.ResetGameData, clears the mask at once and wires the middle button to start.
        /// </summary>
        private void resetGame()
        {
            StopAllCoroutines();
            GameLogic.ResetGameData();
            clearAllSelect();
            hideButton();
            m_mask.color = new Color(1, 1, 1, 0);
            m_title.text = "长按1秒查看身份";
            GameDataManager.Instance.CurGameSetp = GameStatues.CheckIdentity;
            setOneButton(start, UIString.buttonok2);
            m_zibao.CustomSetActive(false);
            initPlayerItem();
        }
        /// <summary>
        /// Restart from the settings dialogue: resets the round, then calls HidePanel.
        /// </summary>
        private void resetStart()
        {
            resetGame();
            UIPanelManager.Instance.HidePanel();
        }

        /// <summary>
        /// Continue: only calls HidePanel, leaving the round as it was.
        /// </summary>
        private void backGame()
        {
            UIPanelManager.Instance.HidePanel();
        }
        /// <summary>
        /// Leaves the round. Coroutines are stopped before GameLogic.ClearGameData so no pending
        /// step runs on cleared data, then the hall panel is shown.
        /// </summary>
        private void backHall()
        {
            StopAllCoroutines();
            GameLogic.ClearGameData();
            GameDataManager.Instance.CurGameSetp = GameStatues.GameHall;
            UIPanelManager.Instance.ShowPanel<GameHallPanel>(true, true);
        }
    }
    #endregion
}
