/*
 * Plays the ending sequence as a chain of timed invoke calls. After a 2 second wait, three
 * messages are shown in turn; each fades the picture in, types the language text over_1 to over_3
 * one character at a time, then pauses 2 seconds. After the third message the end label appears,
 * and the start scene loads 2 seconds later.
 */
using Assets.scripts.ievent;
using Assets.scripts.global;
using UnityEngine;
using Assets.scripts.model;
using Assets.scripts.tools;
using System;
using Assets.scripts.vo;
using UnityEngine.SceneManagement;

namespace Assets.scripts.mediators
{
    public class EndCGSceneMediator : GameBaseMediator
    {
        public GameObject txt;
        public GameObject sprite;
        private int index = 0;
        private char[] charArr;
        private int wordIndex = 0;

        public GameObject bai;
        public GameObject end;
        protected override void init()
        {
            // Creates the music/cg object and moves it under this object's grandparent.
            CreatUI.getInstance().creatScene("music/cg").transform.parent = transform.parent.parent;
            sprite.GetComponent<UISprite>().alpha = 0;
            end.GetComponent<UILabel>().alpha = 0;

            txt.GetComponent<UILabel>().text = "";
            bai.GetComponent<UISprite>().alpha = 0.9f;
            danchu(bai, 0, 0.015f, 0f, null);
            invoke(showMsg, 2);
        }
        public void OnDestroy()
        {

        }
        private void showMsg(object obj = null)
        {
            index++;
            if (index > 3)
            {
                end.GetComponent<UILabel>().alpha = 1;
                invoke(backStart, 2);
            }
            else
            {
                txt.GetComponent<UILabel>().text = "";
                txt.GetComponent<UILabel>().alpha = 1;
                showPic();
            }
        }
        private void showPic(object obj = null)
        {
            // Raises alpha by 0.02 every 0.02 s, reaching full in about one second. Nothing lowers
            // it again, so for the second and third messages typing starts on the first call.
            sprite.GetComponent<UISprite>().alpha += 0.02f;
            if (sprite.GetComponent<UISprite>().alpha >= 1)
            {
                wordIndex = 0;
                charArr = GamePorxy.getInstance().getLanguage()["over_" + index].ToCharArray();
                showWord();
            }
            else
            {
                invoke(showPic, 0.02f);
            }
        }
        private void showWord(object obj = null)
        {
            // Adds one character every 0.15 s; after the last character, the next message follows
            // 2 s later.
            txt.GetComponent<UILabel>().text += charArr[wordIndex].ToString();
            wordIndex++;
            if (wordIndex >= charArr.Length)
            {
                invoke(showMsg, 2);
            }
            else
            {
                invoke(showWord, 0.15f);
            }
        }
        private void backStart(object obj)
        {
            SceneManager.LoadSceneAsync("start");
        }

        protected override void gameUpdate()
        {

        }
    }
}
