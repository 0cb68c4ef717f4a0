/*
 * Runs a dialogue overlay driven by dispatcher events: TALK fades the panel in and slides two bars
 * inward, then dispatches JUQING_RUN; TALK_RUN supplies the lines and grows the talk box, after
 * which lines are shown one at a time. Each line either appears whole or is typed out at one
 * character per 0.1 of accumulated deltaTime, and the player's configured jump key finishes the
 * typing or advances to the next line. After the last line the box shrinks and TALK_OVER is
 * dispatched, while JUQING_OVER slides the bars back and hides the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.scripts.model;
using Assets.scripts.@global;
using Assets.scripts.ievent;

namespace Assets.scripts.mediators
{
    public class TalkUIMediator : GameBaseMediator
    {
        /// <summary>
        /// Lines are read by key 0, 1, 2 and so on up to Count - 1, so the keys must run
        /// contiguously from 0.
        /// </summary>
        public Dictionary<int, TalkVO> talkArr = new Dictionary<int, TalkVO>();
        public GameObject up;
        public GameObject down;
        public GameObject talk;
        public GameObject head;
        public GameObject name_txt;
        public GameObject msg_txt;
        private int talkIndex = 0;
        private char[] charArr;
        private int wordIndex = 0;

        /// <summary>
        /// Step counters shared by each show animation and its reverse, so a reverse undoes exactly
        /// the steps taken.
        /// </summary>
        private int showUpDownIndex = 0;
        private int showTalkIndex = 0;
        
        /// <summary>
        /// isShowWordStart gates all typing and input in gameUpdate; isShowWord is true only while
        /// the current line is still being typed.
        /// </summary>
        private bool isShowWordStart = false;
        private bool isShowWord = false;
        private float frame = 0;

        protected override void init()
        {
            GetComponent<UIPanel>().alpha = 0;
            // Bars start 700 units off the top and bottom; five steps of 32 bring them to ±540.
            up.transform.localPosition = new Vector3(0, 700, 0);
            down.transform.localPosition = new Vector3(0, -700, 0);
            // Talk box starts squashed to 0.1 height; three steps of 0.3 in showTalk grow it to
            // 1.0.
            talk.transform.localScale = new Vector3(1, 0.1f, 1);
            talk.GetComponent<UISprite>().alpha = 0;
            head.GetComponent<UISprite>().alpha = 0;
            name_txt.GetComponent<UILabel>().alpha = 0;
            msg_txt.GetComponent<UILabel>().alpha = 0;

            Dispatcher.getInstance().addEventListener(GlobalEvent.TALK, talkHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.TALK_RUN, talkRunHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.JUQING_OVER, juqingOverHandler);
        }

        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.TALK, talkHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.TALK_RUN, talkRunHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.JUQING_OVER, juqingOverHandler);
        }

        private void juqingOverHandler(GEvent evt)
        {
            removeUpDown();
        }

        private void talkHandler(GEvent evt)
        {
            GetComponent<UIPanel>().alpha = 1;

            showUpDownIndex = 0;
            showTalkIndex = 0;
            invoke(showUpDown, 0.1f);
        }

        private void showUpDown(object obj)
        {
            if(showUpDownIndex<5)
            {
                showUpDownIndex++;
                up.transform.localPosition -= new Vector3(0, 32, 0);
                down.transform.localPosition += new Vector3(0, 32, 0);
                invoke(showUpDown, 0.1f);
                return;
            }
            // Bars are in place; the next stage is left to whatever handles JUQING_RUN.
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.JUQING_RUN);
        }

        private void talkRunHandler(GEvent evt)
        {
            // evt.data must be a Dictionary<int, TalkVO>, or the cast throws.
            talkArr = (Dictionary<int, TalkVO>)evt.data;

            talk.GetComponent<UISprite>().alpha = 1;
            invoke(showTalk, 0.1f);
        }

        private void showTalk(object obj)
        {
            if (showTalkIndex < 3)
            {
                showTalkIndex++;
                talk.transform.localScale += new Vector3(0, 0.3f, 0);
                invoke(showTalk, 0.1f);
                return;
            }
            head.GetComponent<UISprite>().alpha = 1;
            name_txt.GetComponent<UILabel>().alpha = 1;
            msg_txt.GetComponent<UILabel>().alpha = 1;
            isShowWordStart = true;
            // Starts from the first line; gameUpdate then calls showTalkMsg again on each jump
            // press that comes after typing ends.
            talkIndex = 0;
            showTalkMsg();
        }

        private void removeTalk(object obj)
        {
            if (showTalkIndex > 0)
            {
                showTalkIndex--;
                talk.transform.localScale -= new Vector3(0, 0.3f, 0);
                invoke(removeTalk, 0.1f);
                return;
            }
            talk.GetComponent<UISprite>().alpha = 0;
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.TALK_OVER);
        }

        private void removeUpDown(object obj = null)
        {
            if (showUpDownIndex > 0)
            {
                showUpDownIndex--;
                up.transform.localPosition += new Vector3(0, 32, 0);
                down.transform.localPosition -= new Vector3(0, 32, 0);
                invoke(removeUpDown, 0.1f);
                return;
            }
            GetComponent<UIPanel>().alpha = 0;
        }

        /**
         * 显示对白信息
         */
        private void showTalkMsg()
        {
            
            // Past the last line: input stops, the texts are hidden, and removeTalk shrinks the
            // box and dispatches TALK_OVER. An empty dictionary reaches this branch at once.
            if (talkIndex >= talkArr.Count)
            {
                isShowWordStart = false;
                head.GetComponent<UISprite>().alpha = 0;
                name_txt.GetComponent<UILabel>().alpha = 0;
                msg_txt.GetComponent<UILabel>().alpha = 0;
                invoke(removeTalk, 0.1f);
                return;
            }
            isShowWord = true;
            // The sprite name joins "head" with the line's headId, so headId 3 gives head3.
            head.GetComponent<UISprite>().spriteName = "head"+talkArr[talkIndex].headId;
            name_txt.GetComponent<UILabel>().text = talkArr[talkIndex].name;

            if (talkArr[talkIndex].isAllShow)
            {
                msg_txt.GetComponent<UILabel>().text = talkArr[talkIndex].talkStr;
                charArr = talkArr[talkIndex].talkStr.ToCharArray();
                wordIndex = charArr.Length;
                isShowWord = false;
            }
            else
            {
                msg_txt.GetComponent<UILabel>().text = "";
                charArr = talkArr[talkIndex].talkStr.ToCharArray();
                wordIndex = 0;
                // An empty line is never typed, so showWord is never reached with an out-of-range
                // index.
                isShowWord = charArr.Length > 0;
            }
        }

        private void showWord()
        {
            msg_txt.GetComponent<UILabel>().text += charArr[wordIndex].ToString();
            wordIndex++;
            if(wordIndex>=charArr.Length)
                isShowWord = false;
            
        }

        protected override void gameUpdate()
        {
            if(isShowWordStart == false)
                return;
            if(isShowWord == true)
            {
                // Time accumulates across updates, and one character is added each time 0.1 is
                // reached; any remainder is dropped when frame resets to 0.
                frame += Time.deltaTime;
                if(frame >= 0.1f)
                {
                    frame = 0;
                    showWord();
                }
            }
            if (Input.anyKeyDown == true)
            {
                // Every KeyCode is checked and its name is compared with heroVO.key_jump, so that
                // setting must hold a KeyCode name such as "Space".
                foreach (KeyCode kcode in Enum.GetValues(typeof(KeyCode)))
                {
                    if (Input.GetKeyDown(kcode) == true)
                    {
                        string kcodeStr = kcode.ToString();
                        if(GamePorxy.getInstance().heroVO.key_jump == kcodeStr)
                        {
                            // A press while typing shows the whole line at once; the next press
                            // advances to the following line.
                            if(isShowWord == true)
                            {
                                isShowWord = false;
                                msg_txt.GetComponent<UILabel>().text = talkArr[talkIndex].talkStr;
                            }else
                            {
                                talkIndex++;
                                showTalkMsg();
                            }
                        }
                    }
                }
            }
        }

       
    }
}
