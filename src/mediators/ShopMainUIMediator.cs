/*
 * Runs the shop scene's opening sequence. It starts the shop music and reads the shared GamePorxy
 * state to pick the dialogue lines and any skill granted on this visit. It then grows a dialogue
 * box open, types each line one character at a time, and moves to the next line on the player's
 * jump key. When the lines run out, the box shrinks shut, a banner announces at most one newly
 * granted skill with its description, and control passes to the skill panel. Each step is queued
 * through invoke with a fixed delay and starts the next, while talkIndex, showTalkIndex and
 * wordIndex carry progress between steps.
 */
using Assets.scripts.model;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// The public GameObjects must carry NGUI components: talk, head and get a UISprite; name_txt,
    /// msg_txt and getMsg a UILabel; skillPanel both a UIPanel and a SkillUIMediator. The head
    /// sprite changes with each line, and components are looked up with GetComponent on every use
    /// rather than cached.
    /// </summary>
    public class ShopMainUIMediator : GameBaseMediator
    {
        //对话框
        public GameObject talk;
        //对话头像
        public GameObject head;
        //说话人名字
        public GameObject name_txt;
        //说话内容
        public GameObject msg_txt;
        //获得图片
        public GameObject get;
        //获得技能文字
        public GameObject getMsg;
        //技能面板
        public GameObject skillPanel;

        //当前对话序号
        private int talkIndex;
        //存放说话内容数组
        public Dictionary<int, TalkVO> talkArr = new Dictionary<int, TalkVO>();
        //逐字显示的字符数组
        private char[] charArr;
        //打印消息的位置
        private int wordIndex;

        /// <summary>
        /// 得到技能控制
        /// </summary>
        private bool isGetKuwu;
        /// <summary>
        /// The isGet flags are set in talkMsgInit when this visit grants a skill. They are read
        /// once in removeTalk, which announces only the first set flag in its fixed order.
        /// </summary>
        private bool isGetHd;
        private bool isGetDA;
        private bool isGetJNP;
        private bool isGetTowJump;
        private bool isGetRoll;
        /// <summary>
        /// 蹬墙跳
        /// </summary>
        private bool isGetWall;
        private bool isGetSaveHF;
        /// <summary>
        /// 对话框进度条
        /// </summary>
        private int showTalkIndex;


        /// <summary>
        /// skillBtnOnPressHandler only hands over to the skill panel while this is false. It sets
        /// the flag back to true, so a second queued call does nothing. Since the field starts
        /// true, the hand-off stays blocked until isExit is set to false.
        /// </summary>
        public bool isExit = true;
        /// <summary>
        /// Order matters: every dialogue element is hidden and the box flattened before talkMsgInit
        /// fills talkArr. talkRun is queued one second later to start the opening animation. The
        /// music object is attached four parents up from this object.
        /// </summary>
        protected override void init()
        {
            CreatUI.getInstance().creatScene("music/shop").transform.parent = this.transform.parent.parent.parent.parent;
            this.talk.GetComponent<UISprite>().alpha = 0;
            this.head.GetComponent<UISprite>().alpha = 0;
            this.name_txt.GetComponent<UILabel>().alpha = 0;
            this.msg_txt.GetComponent<UILabel>().alpha = 0;

            this.get.GetComponent<UISprite>().alpha = 0;
            this.getMsg.GetComponent<UILabel>().alpha = 0;

            // A y scale of 0.1 is the collapsed state. showTalk adds 0.3 three times to reach 1.0,
            // and removeTalk subtracts it back.
            this.talk.transform.localScale = new Vector3(1,0.1f,1);
            talkMsgInit();
            invoke(talkRun,1);
        }
        /// <summary>
        /// Each matching block below overwrites talkArr[0], so the last matching block decides the
        /// first line. Every grant marks skillIdArr, calls initSkillData, and sets an isGet flag.
        /// Example: on a first visit (skillIdArr[3] is 0) on map 101 with roll unlearned, keys 0 to
        /// 7 come from the tutorial, then the roll block replaces key 0, leaving eight lines with
        /// both isGetTowJump and isGetRoll set.
        /// </summary>
        private void talkMsgInit()
        {
            // This default line stands when no block below matches; talkArr.Count is then 1, so
            // exactly one line is shown.
            talkArr[0] = new TalkVO();
            talkArr[0].headId = 3;
            talkArr[0].name = GamePorxy.getInstance().getLanguage()["name3"];
            talkArr[0].talkStr = GamePorxy.getInstance().getLanguage()["shop_1"];
            //新人指导
            if (GamePorxy.getInstance().skillIdArr[3] == 0)
            {
                // The tutorial branch runs while skill 3 is unlearned. Marking it learned here
                // keeps the branch from running again on later visits, and the lock flag and array
                // are changed before initSkillData is called.
                GamePorxy.getInstance().skillIdArr[3] = 1;
                GamePorxy.getInstance().isTowJumpLock = false;
                GamePorxy.getInstance().initSkillData();
                talkArr[0] = new TalkVO();
                talkArr[0].headId = 1;
                talkArr[0].name = GamePorxy.getInstance().getLanguage()["name1"];
                talkArr[0].talkStr = GamePorxy.getInstance().getLanguage()["shop_0"];

                talkArr[1] = new TalkVO();
                talkArr[1].headId = 3;
                talkArr[1].name = GamePorxy.getInstance().getLanguage()["name3"];
                talkArr[1].talkStr = GamePorxy.getInstance().getLanguage()["shop_1"];

                talkArr[2] = new TalkVO();
                talkArr[2].headId = 1;
                talkArr[2].name = GamePorxy.getInstance().getLanguage()["name1"];
                talkArr[2].talkStr = GamePorxy.getInstance().getLanguage()["shop_2"];

                talkArr[3] = new TalkVO();
                talkArr[3].headId = 3;
                talkArr[3].name = GamePorxy.getInstance().getLanguage()["name3"];
                talkArr[3].talkStr = GamePorxy.getInstance().getLanguage()["shop_3"];

                talkArr[4] = new TalkVO();
                talkArr[4].headId = 1;
                talkArr[4].name = GamePorxy.getInstance().getLanguage()["name1"];
                talkArr[4].talkStr = GamePorxy.getInstance().getLanguage()["shop_4"];

                talkArr[5] = new TalkVO();
                talkArr[5].headId = 3;
                talkArr[5].name = GamePorxy.getInstance().getLanguage()["name3"];
                talkArr[5].talkStr = GamePorxy.getInstance().getLanguage()["shop_5"];

                talkArr[6] = new TalkVO();
                talkArr[6].headId = 1;
                talkArr[6].name = GamePorxy.getInstance().getLanguage()["name1"];
                talkArr[6].talkStr = GamePorxy.getInstance().getLanguage()["shop_6"];

                talkArr[7] = new TalkVO();
                talkArr[7].headId = 3;
                talkArr[7].name = GamePorxy.getInstance().getLanguage()["name3"];
                talkArr[7].talkStr = GamePorxy.getInstance().getLanguage()["shop_7"];
                // removeTalk shows the unlock banner for skill 3 after all eight lines.
                isGetTowJump = true;
            }
            // Grants skill 20 once on map 101. Like the blocks after it, this tests for a value
            // other than 1 rather than for 0.
            if (GamePorxy.getInstance().mapId == 101 && GamePorxy.getInstance().skillIdArr[20] != 1)
            {
                talkArr[0] = new TalkVO();
                talkArr[0].headId = 3;
                talkArr[0].name = GamePorxy.getInstance().getLanguage()["name3"];
                talkArr[0].talkStr = GamePorxy.getInstance().getLanguage()["shop_9"];
                this.isGetRoll = true;
                GamePorxy.getInstance().skillIdArr[20] = 1;
                GamePorxy.getInstance().isRollLock = false;
                GamePorxy.getInstance().initSkillData();
            }
            // Same pattern for skill 0 on map 201, clearing isWallLock.
            if (GamePorxy.getInstance().mapId == 201 && GamePorxy.getInstance().skillIdArr[0] != 1)
            {
                talkArr[0] = new TalkVO();
                talkArr[0].headId = 3;
                talkArr[0].name = GamePorxy.getInstance().getLanguage()["name3"];
                talkArr[0].talkStr = GamePorxy.getInstance().getLanguage()["shop_11"];
                this.isGetWall = true;
                GamePorxy.getInstance().skillIdArr[0] = 1;
                GamePorxy.getInstance().isWallLock = false;
                GamePorxy.getInstance().initSkillData();
            }
            // The same one-time grants for the other locked skills, each on a chapter's first map.
            if (grantSkill(301, 1, "shop_15"))
            {
                // grantSkill has already replaced talkArr[0] and marked skill 1; this block only
                // records the grant and clears no lock flag.
                this.isGetKuwu = true;
            }
            if (grantSkill(401, 17, "shop_16"))
            {
                this.isGetJNP = true;
                // Here the lock flag is cleared after grantSkill has already called initSkillData,
                // the reverse of the inline blocks above.
                GamePorxy.getInstance().isJNPLock = false;
            }
            if (grantSkill(501, 14, "shop_17"))
            {
                this.isGetHd = true;
                GamePorxy.getInstance().isHudieSkillLock = false;
            }
            if (grantSkill(601, 15, "shop_18"))
            {
                this.isGetDA = true;
                GamePorxy.getInstance().isDownAttackLock = false;
            }
            if (grantSkill(701, 12, "shop_19"))
            {
                this.isGetSaveHF = true;
                GamePorxy.getInstance().isSaveHFLock = false;
            }
            // Map 513 only changes the opening line and grants nothing. Because it runs last, it
            // overrides any earlier talkArr[0] on that map, and isDLC1 picks between two text
            // keys.
            if (GamePorxy.getInstance().mapId == 513)
            {
                if (GamePorxy.getInstance().isDLC1)
                {
                    talkArr[0] = new TalkVO();
                    talkArr[0].headId = 3;
                    talkArr[0].name = GamePorxy.getInstance().getLanguage()["name3"];
                    talkArr[0].talkStr = GamePorxy.getInstance().getLanguage()["shop_14"];
                }
                else
                {
                    talkArr[0] = new TalkVO();
                    talkArr[0].headId = 3;
                    talkArr[0].name = GamePorxy.getInstance().getLanguage()["name3"];
                    talkArr[0].talkStr = GamePorxy.getInstance().getLanguage()["shop_13"];
                }
            }
        }
        /// <summary>
        /// On the first visit to this map's shop, learns skillId and opens with talkKey; false on
        /// other maps or once the skill is learned.
        /// </summary>
        private bool grantSkill(int mapId, int skillId, string talkKey)
        {
            // A false result returns before talkArr or skillIdArr is touched, so dialogue and
            // state stay unchanged.
            if (GamePorxy.getInstance().mapId != mapId || GamePorxy.getInstance().skillIdArr[skillId] == 1)
            {
                return false;
            }
            talkArr[0] = new TalkVO();
            talkArr[0].headId = 3;
            talkArr[0].name = GamePorxy.getInstance().getLanguage()["name3"];
            talkArr[0].talkStr = GamePorxy.getInstance().getLanguage()[talkKey];
            GamePorxy.getInstance().skillIdArr[skillId] = 1;
            GamePorxy.getInstance().initSkillData();
            return true;
        }
        public void OnDestroy()
        {
        }

        /// <summary>
        /// 对话开始方法
        /// </summary>
        /// <param name="obj"></param>
        private void talkRun(object obj)
        {
            // Makes the box visible at its collapsed height, then starts the growth steps at
            // 0.1-second intervals.
            this.talk.GetComponent<UISprite>().alpha = 1;
            invoke(showTalk,0.1f);
        }
        /// <summary>
        /// 出现对话框
        /// </summary>
        /// <param name="obj"></param>
        private void showTalk(object obj)
        {
            // showTalkIndex counts growth steps. Three steps at 0.1 s each take the scale from 0.1
            // to 1.0, after which the head, name and text appear.
            if (showTalkIndex < 3)
            {
                showTalkIndex++;
                this.talk.transform.localScale += new Vector3(0, 0.3f, 0);
                invoke(showTalk, 0.1f);
            }
            else
            {
                this.head.GetComponent<UISprite>().alpha = 1;
                this.name_txt.GetComponent<UILabel>().alpha = 1;
                this.msg_txt.GetComponent<UILabel>().alpha = 1;
                // isShowWordStart lets gameUpdate start typing and reading the jump key. talkIndex
                // is reset so dialogue begins at key 0.
                this.isShowWordStart = true;
                this.talkIndex = 0;
                showTalkMsg();
            }
        }
        /// <summary>
        /// 隐藏对话框
        /// </summary>
        /// <param name="obj"></param>
        private void removeTalk(object obj)
        {
            // Reverses showTalk with the same counter, so three steps return the scale to 0.1
            // before the box is hidden.
            if (this.showTalkIndex > 0)
            {
                this.showTalkIndex--;
                this.talk.transform.localScale -= new Vector3(0, 0.3f, 0);
                invoke(removeTalk, 0.1f);
            }
            else
            {
                this.talk.GetComponent<UISprite>().alpha = 0;
                // Only the first set flag in this order is announced, even when several are set.
                // Each branch shows the banner with a text key, swaps in the skill's description 2
                // s later, then opens the skill panel 4 s after that.
                if (isGetKuwu)
                {
                    this.get.GetComponent<UISprite>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["shop_2"];
                    invoke(showKuwuMsg, 2);
                }
                else if (isGetHd)
                {
                    this.get.GetComponent<UISprite>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["shop_5"];
                    invoke(showHdMsg, 2);
                }
                else if (isGetDA)
                {
                    this.get.GetComponent<UISprite>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["shop_8"];
                    invoke(showDAMsg, 2);
                }
                else if (isGetJNP)
                {
                    this.get.GetComponent<UISprite>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["shop_23"];
                    invoke(showJNPMsg, 2);
                }
                else if (isGetTowJump)
                {
                    this.get.GetComponent<UISprite>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["shop_8"];
                    invoke(showTowJumpMsg, 2);
                }
                else if (isGetRoll)
                {
                    this.get.GetComponent<UISprite>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["shop_10"];
                    invoke(showRollMsg, 2);
                }
                else if (this.isGetWall)
                {
                    this.get.GetComponent<UISprite>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["shop_12"];
                    invoke(showWallMsg, 2);
                }
                else if (this.isGetSaveHF)
                {
                    this.get.GetComponent<UISprite>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().alpha = 1;
                    this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["shop_14"];
                    invoke(showSaveHFMsg, 2);
                }
                else
                {
                    // No skill was granted on this visit, so control goes straight to the skill
                    // panel.
                    skillBtnOnPressHandler();
                }
            }
        }
        /// <summary>
        /// 解锁二段跳出现提示
        /// </summary>
        /// <param name="obj"></param>
        private void showTowJumpMsg(object obj)
        {
            // Runs 2 s after the banner appears: it replaces the banner text with the skill
            // description and queues the panel hand-off for 4 s later. The other show...Msg
            // methods follow the same pattern, each with its own text key.
            this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["skillMsg3"];
            invoke(skillBtnOnPressHandler, 4);
        }
        /// <summary>
        /// 解锁翻滚
        /// </summary>
        /// <param name="obj"></param>
        private void showRollMsg(object obj)
        {
            this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["skillMsg20"];
            invoke(skillBtnOnPressHandler, 4);
        }
        /// <summary>
        /// 解锁蹬墙跳
        /// </summary>
        /// <param name="obj"></param>
        private void showWallMsg(object obj)
        {
            this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["skillMsg0"];
            invoke(skillBtnOnPressHandler, 4);
        }
        private void showSaveHFMsg(object obj)
        {
            this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["skillMsg12"];
            invoke(skillBtnOnPressHandler, 4);
        }
        /// <summary>
        /// 苦无解锁
        /// </summary>
        /// <param name="obj"></param>
        private void showKuwuMsg(object obj)
        {
            this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["skillMsg1"];
            invoke(skillBtnOnPressHandler, 4);
        }
        /// <summary>
        /// 火遁解锁
        /// </summary>
        /// <param name="obj"></param>
        private void showHdMsg(object obj)
        {
            this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["skillMsg14"];
            invoke(skillBtnOnPressHandler, 4);
        }
        private void showDAMsg(object obj)
        {
            this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["skillMsg15"];
            invoke(skillBtnOnPressHandler, 4);
        }
        private void showJNPMsg(object obj)
        {
            this.getMsg.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["skillMsg17"];
            invoke(skillBtnOnPressHandler, 4);
        }

        /// <summary>
        /// Either loads the line at talkIndex or, past the last line, ends the dialogue. Loading
        /// clears msg_txt and resets wordIndex so showWord types charArr from the start, and
        /// isShowWord turns typing back on.
        /// </summary>
        private void showTalkMsg()
        {
            // Keys in talkArr run from 0 to Count-1, so talkIndex equal to Count means every line
            // was shown. isShowWordStart is cleared so gameUpdate ignores key presses while the
            // box closes.
            if (talkIndex >= talkArr.Count)
            {
                this.isShowWordStart = false;
                this.head.GetComponent<UISprite>().alpha = 0;
                this.name_txt.GetComponent<UILabel>().alpha = 0;
                this.msg_txt.GetComponent<UILabel>().alpha = 0;
                invoke(removeTalk, 0.1f);
            }
            else
            {
                isShowWord = true;
                // The sprite name is built from headId; for example, headId 3 gives "head3".
                this.head.GetComponent<UISprite>().spriteName = "head" + talkArr[talkIndex].headId;
                this.name_txt.GetComponent<UILabel>().text = talkArr[talkIndex].name;
                msg_txt.GetComponent<UILabel>().text = "";
                charArr = talkArr[talkIndex].talkStr.ToCharArray();
                wordIndex = 0;
            }
        }
        /// <summary>
        /// 显示下一个提示文字
        /// </summary>
        private void showWord() 
        {
            // Only reached while isShowWord is true, which showTalkMsg sets after loading charArr.
            // Each call appends one character, and reaching the end clears isShowWord so
            // gameUpdate stops calling it.
            msg_txt.GetComponent<UILabel>().text += charArr[wordIndex];
            wordIndex++;
            if (wordIndex >= charArr.Length)
            {
                isShowWord = false;
            }
        }

        /// <summary>
        /// frame accumulates Time.deltaTime between typed characters. isShowWordStart gates all
        /// typing and input, and isShowWord is true while the current line is still being typed.
        /// </summary>
        private float frame = 0;
        private bool isShowWordStart = false;
        private bool isShowWord = false;

        protected override void gameUpdate()
        {
            if (!isShowWordStart)
            {
                return;
            }
            if (isShowWord)
            {
                // One character is typed per 0.1 s, which at 60 fps is about six frames. frame is
                // reset to 0 rather than reduced by 0.1, so leftover time is dropped.
                frame += Time.deltaTime;
                if (frame >= 0.1f)
                {
                    frame = 0;
                    this.showWord();
                }
            }

            if (Input.anyKeyDown)
            {
                // Every KeyCode value is checked to find the keys pressed this frame. A key counts
                // as jump when its enum name equals heroVO.key_jump, so that setting must hold a
                // KeyCode name.
                foreach (KeyCode _code in Enum.GetValues(typeof(KeyCode)))
                {
                    if (Input.GetKeyDown(_code))
                    {
                        string keyStr = _code.ToString();
                        if (GamePorxy.getInstance().heroVO.key_jump == keyStr)
                        {
                            // A jump press during typing shows the whole line at once; a press
                            // after the line is complete moves to the next line. A line therefore
                            // takes two presses unless it finished typing on its own.
                            if (isShowWord)
                            {
                                this.isShowWord = false;
                                msg_txt.GetComponent<UILabel>().text = talkArr[talkIndex].talkStr;
                            }
                            else
                            {
                                this.talkIndex++;
                                this.showTalkMsg();
                            }
                        } 
                    }
                }
            }
        }
        /// <summary>
        /// 打开技能面板
        /// </summary>
        private void skillBtnOnPressHandler(object obj = null)
        {
            // Hides this panel and shows the skill panel 0.1 s later. The null default lets
            // removeTalk call it directly and also lets it be queued through invoke.
            if (isExit) 
            {
                return;
            }
            isExit = true;
            this.GetComponent<UIPanel>().alpha = 0;
            invoke(showSkillUI, 0.1f);
        }
        private void showSkillUI(object obj) 
        {
            // The skill panel is made visible and its isExit cleared before shuaxin is called on
            // it.
            this.skillPanel.GetComponent<UIPanel>().alpha = 1;
            this.skillPanel.GetComponent<SkillUIMediator>().isExit = false;
            this.skillPanel.GetComponent<SkillUIMediator>().shuaxin();
        }
    }
}
