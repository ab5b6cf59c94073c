/*
 * Drives the main hall screen. It finds its widgets, then wires each button to open another panel
 * or show a message. On every Appear it refreshes the diamond total, the standard game cost,
 * GameSetting.GameBanBen and a random tip bubble. Widget lookup happens once in InitComponent and
 * handler wiring in InitEvent, while Appear can run many times. The tip bubble is run by a
 * coroutine that hides it after ten seconds, and setCount restarts that coroutine each time. The
 * standard mode button compares GameSetting.Zuanshi with GameSetting.StandardGameZuan before
 * opening its setup screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class GameHallPanel : UIBasePanel
    {
        private GameObject m_objSettingBtn;

        private GameObject m_objRoleBtn;

        private GameObject m_objPlayerBtn;

        private GameObject m_objStoreBtn;

        private GameObject m_werWolfBtn;

        private GameObject m_standardWerWolfBtn;

        private GameObject m_getMoney;

        private GameObject m_hightSkill;

        private GameObject m_test;

        private GameObject m_talk;

        private GameObject m_help;

        /// <summary>
        /// Shows GameSetting.Zuanshi; m_cost beside it shows GameSetting.StandardGameZuan.
        /// </summary>
        private Text m_count;
        private Text m_cost;

        /// <summary>
        /// Text inside the m_talk bubble, filled by getrandomtalk each time the bubble appears.
        /// </summary>
        private Text m_talkContent;

        private Text m_banben;

        public GameHallPanel()
        {

        }

        public override void InitComponent()
        {
            base.InitComponent();
            // Every path is fixed to the prefab's layout; a renamed child makes Find return null,
            // and the .gameObject or GetComponent call after it throws.
            this.m_objSettingBtn = this.m_Transform.Find("root/BackGround/Setting").gameObject;
            this.m_objRoleBtn = this.m_Transform.Find("root/ButtonRoot/RoleButton").gameObject;
            this.m_objPlayerBtn = this.m_Transform.Find("root/ButtonRoot/PlayerButton").gameObject;
            this.m_getMoney = this.m_Transform.Find("root/ButtonRoot/GetMoney").gameObject;
            this.m_hightSkill = this.m_Transform.Find("root/ButtonRoot/HigtSkill").gameObject;
            this.m_test = this.m_Transform.Find("root/ButtonRoot/Test").gameObject;
            this.m_standardWerWolfBtn = this.m_Transform.Find("root/StandardWolfSkill").gameObject;
            this.m_count = this.m_Transform.Find("root/BackGround/GameObject/Text").GetComponent<Text>();
            this.m_cost = this.m_Transform.Find("root/StandardWolfSkill/GameObject/Text").GetComponent<Text>();
            this.m_werWolfBtn = this.m_Transform.Find("root/WolfSkill").gameObject;
            this.m_banben = this.m_Transform.Find("root/BackGround/GameIcon/banben").GetComponent<Text>();
            this.m_talk = this.m_Transform.Find("root/BackGround/Image/lang/Image").gameObject;
            this.m_talkContent = this.m_Transform.Find("root/BackGround/Image/lang/Image/Text").GetComponent<Text>();
            this.m_help = this.m_Transform.Find("root/BackGround/help").gameObject;
            // Only shown here while setting up; ShowPanel then calls Appear, which shows the counts
            // and the tip on first load as well as on later returns.
            base.Appear();
            DownLoadTool.DataStandardTime();
        }

        

        public override void Appear()
        {
            base.Appear();
            // Labels and the tip are refreshed here rather than once in InitComponent, so a
            // diamond total changed elsewhere shows on return to the hall.
            this.setCount();
        }

        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(this.m_objRoleBtn).OnClick = this.openRoleLibrary;
            UIEventTriggerListener.Get(this.m_objPlayerBtn).OnClick = this.openPlayerLibrary;
            UIEventTriggerListener.Get(this.m_objSettingBtn).OnClick = this.openSettingPanel;
            UIEventTriggerListener.Get(this.m_werWolfBtn).OnClick = this.gameStart;
            UIEventTriggerListener.Get(this.m_getMoney).OnClick = this.getMoeny;
            UIEventTriggerListener.Get(this.m_hightSkill).OnClick = this.hightSkill;
            UIEventTriggerListener.Get(this.m_test).OnClick = this.test;
            UIEventTriggerListener.Get(this.m_standardWerWolfBtn).OnClick = this.standardGameStart;
            // m_help opens GameHelpPanel, whose back button hides it again.
            UIEventTriggerListener.Get(this.m_help).OnClick = this.help;
        }

        private void help(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.ShowPanel<GameHelpPanel>(false, false);
        }

        /// <summary>
        /// Only shows a message; no panel is opened for this button.
        /// </summary>
        private void hightSkill(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>(false, false).Show("敬请期待", true);
        }

        private void test(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.ShowPanel<LogicTestPanel>(true, true);
        }

        private void getMoeny(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.ShowPanel<GetMoneyPanel>(true, true).Show();
        }

        /// <summary>
        /// A standard game costs StandardGameZuan diamonds; below that a message is shown instead of
        /// the setup screen.
        /// </summary>
        private void standardGameStart(GameObject obj)
        {
            // Equal amounts pass: with 50 diamonds and a cost of 50 the setup screen opens, while
            // with 49 only the message is shown. No diamonds are taken here.
            if (GameSetting.Zuanshi < GameSetting.StandardGameZuan)
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>(false, false).Show("您的钻石不足可以前往夺宝免费获取钻石", true);
            }
            else
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<StandardSelectRolePanel>(true, true);
            }
        }

        /// <summary>
        /// Opens the custom mode setup with no diamond check.
        /// </summary>
        private void gameStart(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.ShowPanel<CustomSelectRolePanel>(true, true);
        }

        private void openSettingPanel(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.ShowPanel<GameSettingPanel>(true, false);
        }

        private void openPlayerLibrary(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.ShowPanel<PlayerLibraryPanel>(true, true);
        }

        private void openRoleLibrary(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.ShowPanel<RoleLibraryPanel>(true, true);
        }

        private void setCount()
        {
            this.m_count.text = GameSetting.Zuanshi.ToString();
            this.m_cost.text = GameSetting.StandardGameZuan.ToString();
            this.m_banben.text = GameSetting.GameBanBen;
            // Stopping first keeps one timer per bubble. Without it, returning 8 seconds after the
            // last Appear would let the old coroutine hide the new tip 2 seconds in. This call
            // also stops any other coroutine running on this panel.
            base.StopAllCoroutines();
            base.StartCoroutine(this.talk());
        }

        /// <summary>
        /// If the panel's GameObject is deactivated during the wait, Unity stops the coroutine, and
        /// the bubble stays active until the next setCount starts it again.
        /// </summary>
        private System.Collections.IEnumerator talk()
        {
            this.m_talk.CustomSetActive(true);
            this.m_talkContent.text = this.getrandomtalk();
            // The bubble stays shown for ten seconds of scaled game time and is then hidden; a new
            // Appear restarts the count.
            yield return new WaitForSeconds(10);
            this.m_talk.CustomSetActive(false);
        }

        private string getrandomtalk()
        {
            // The int overload excludes the upper bound, so index is 0 to 37. Values 0 to 31 each
            // pick one tip, with a chance of 1 in 38 each. Values 32 to 37 fall to default, which
            // comes up 6 times in 38, about 16 percent. The order of the cases does not matter.
            int index = UnityEngine.Random.Range(0, 38);
            switch (index)
            {
                case 1:
                    return "欢迎来到狼人村庄，选择标准模式或者自定义模式即可开始游戏。";
                case 2:
                    return "在标准模式中，由手机法官主持游戏，每局消耗50钻石，可以从夺宝处免费获取。";
                case 3:
                    return "自定义模式玩家可以自己配置游戏参数，但是需要玩家自己主持游戏，自定义模式有55个角色哦。";
                case 4:
                    return "在标准模式中，如果夜晚操作时间太短或者太长，可以在设置里面调节游戏的速度。";
                case 5:
                    return "在玩家库里添加的玩家可以在标准模式和自定义模式中一起使用。";
                case 8:
                    return "不管身份如何，要保持同样的状态，宠辱不惊。";
                case 6:
                    return "狼被查杀之后，不要紧张。跳预言家也许是不错的选择";
                case 7:
                    return "摸到平民牌不要丧气噢，有时挡刀也是一种策略。";
                case 9:
                    return "如果你不能找到狼人，那么至少你的发言别被当作狼人。";
                case 10:
                    return "需要牺牲的时候勇敢的站出来吧。";
                case 11:
                    return "你做狼人会做的事情，那么做平民的时候最好别做。";
                case 12:
                    return "学会试探其他人的身份，同时防御别人试探你的身份。";
                case 13:
                    return "说你是好人的人，不一定就是好人。";
                case 14:
                    return "当一个人言行不一的时候，他肯定隐瞒了什么。";
                case 15:
                    return "杀那些清醒的人，让糊涂的人更糊涂去吧。";
                case 16:
                    return "杀人有的时候就是最好的栽赃。";
                case 17:
                    return "老实人的谎言更可怕，所以看准身份跳吧。";
                case 18:
                    return "前置位查杀参加竞选的后置位玩家。。";
                case 19:
                    return "后置位不要查杀前置位的真预言家（作为狼你肯定清楚）和明神.";
                case 20:
                    return "金水悍跳。分为报好人金水和报狼同伴金水两种。";
                case 21:
                    return "警上竞选 一狼或二狼跳预言家搅局，一狼后位跳强神拿警徽。";
                case 22:
                    return "标准模式屠城局，手机主持流程，包含基础版和新月版所有角色。";
                case 23:
                    return "标准模式，盗贼必须选择，负责系统会默认选择。";
                case 24:
                    return "标准模式，玩家死亡后不能公布身份。";
                case 25:
                    return "标准模式，只有平民死亡后可以有遗言。";
                case 26:
                    return "标准模式，票数相同，由警长决定谁出局。";
                case 27:
                    return "标准模式，女巫一药一毒，每种只可使用一次。";
                case 28:
                    return "标准模式，守卫连续两晚不能同时守护同一个人。";
                case 29:
                    return "标准模式，狼可以咬自己，骗药。";
                case 30:
                    return "自定义模式，玩家自己主持游戏流程。包含狼人杀一代二代三代四代五代所有角色共55个。";
                case 31:
                    return "自定义模式，所有规则玩家自己规定。";
                case 0:
                    return "在添加玩家的时候可以选择上一局游戏好友，即可快速选中上一局一起玩的玩家";
                default:
                    return "哎，给个好评呗.";
            }
        }
    }
}
