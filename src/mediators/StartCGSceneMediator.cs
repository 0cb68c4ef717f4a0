/*
 * Plays an intro of four pictures and then loads the start scene. showMsg advances index and swaps
 * the sprite, showPic fades it in, showWord types the matching language text, and removePic fades
 * both out before calling showMsg again; each step reschedules itself through invoke. Space or
 * Return loads the start scene at any point.
 */
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class StartCGSceneMediator : GameBaseMediator
    {
        public GameObject txt;
        public GameObject sprite;
        private int index;

        private char[] charArr;
        private int wordIndex;

        protected override void init()
        {
            
            CreatUI.getInstance().creatScene("music/cg").transform.parent = transform.parent.parent;

            // The cursor is hidden for the whole sequence.
            Cursor.visible = false;
            sprite.GetComponent<UISprite>().alpha = 0;
            txt.GetComponent<UILabel>().text = "";

            showMsg();
            
        }

        public void OnDestroy()
        {

        }

        private void showMsg(object obj = null)
        {
            index++;

            // index runs 1 to 4 for the pictures; the fifth call loads the start scene instead.
            if (index > 4)
            {
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("start");
                return;
            }

            txt.GetComponent<UILabel>().text = "";
            txt.GetComponent<UILabel>().alpha = 1;
            sprite.GetComponent<UISprite>().spriteName = "" + index;
            showPic();
        }

        private void showPic(object obj = null)
        {
            // Alpha rises 0.02 every 0.02 seconds, about 50 steps, and typing starts only once it
            // reaches 1.
            sprite.GetComponent<UISprite>().alpha += 0.02f;
            if(sprite.GetComponent<UISprite>().alpha >= 1)
            {
                wordIndex = 0;
                charArr = GamePorxy.getInstance().getLanguage()["sceneStartCG" + index].ToCharArray();
                showWord();
                return;
            }
            invoke(showPic, 0.02f);
        }

        private void showWord(object obj = null)
        {
            txt.GetComponent<UILabel>().text += charArr[wordIndex].ToString();
            wordIndex++;

            // Characters appear every 0.15 seconds; the finished text stays 2 seconds before the
            // fade-out.
            if(wordIndex >= charArr.Length)
            {
                invoke(removePic, 2);
                return;
            }
            invoke(showWord, 0.15f);
        }

        private void removePic(object obj = null)
        {
            sprite.GetComponent<UISprite>().alpha -= 0.02f;
            txt.GetComponent<UILabel>().alpha -= 0.02f;
            if (sprite.GetComponent<UISprite>().alpha <= 0)
            {
                
                // Waits 0.3 seconds on the empty picture before the next one.
                invoke(showMsg, 0.3f);
                return;
            }
            invoke(removePic, 0.02f);
        }

        protected override void gameUpdate()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.Space) || UnityEngine.Input.GetKeyDown(KeyCode.Return))
            {
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("start");
            }
        }
    }
}
