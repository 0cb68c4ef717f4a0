/*
 * Runs a language picker laid out as three columns of nine labels: ids 0 to 8 in the first column,
 * 9 to 17 in the second and 18 to 26 in the third. init fills each label from languageDic and puts
 * jt on the saved language. Up and down move within a column, and left and right jump by 9 between
 * columns. Jump saves the choice to GamePorxy and PlayerPrefs and loads the Loading scene. Escape
 * locks this panel and dispatches SHOW_START_UI, which ExitUIMediator handles.
 */
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.scripts.mediators
{
    public class LaUIMediator : GameBaseMediator
    {
        /// <summary>
        /// Must not exceed the length of labelArr; languageDic is read at keys 1 to labelNum.
        /// </summary>
        public int labelNum = 27;
        public GameObject[] labelArr;
        private int choosId = 0;
        public GameObject jt;
        /// <summary>
        /// Starts true, and this class only ever sets it true, so input stays ignored until other
        /// code clears it.
        /// </summary>
        public bool isExit = true;
        protected override void init()
        {
            for (int i = 0; i < labelNum; i++)
            {
                labelArr[i].GetComponent<UILabel>().text = GamePorxy.getInstance().languageDic[(i + 1)]["name"];
            }
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_UP, upHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_DOWN, downHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_LEFT, leftHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_RIGHT, rightHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_JUMP, enterHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_ESC, escHandler);
            // languageId is 1-based and choosId is 0-based, so language 1 highlights label 0.
            choosId = GamePorxy.getInstance().languageId - 1;
            showChoose(true);
        }

        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_UP, upHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_DOWN, downHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_LEFT, leftHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_RIGHT, rightHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_JUMP, enterHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_ESC, escHandler);
        }

        private void upHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            // 9 and 18 are column tops, so up stops there instead of stepping to the bottom of the
            // previous column.
            if (choosId == 9 || choosId == 18)
            {
                return;
            }
            choosId = choosId - 1;
            if (choosId < 0)
            {
                choosId = 0;
            }
            showChoose();
        }

        private void downHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            // 8 and 17 are column bottoms; 26 is caught by the clamp below.
            if (choosId == 8 || choosId == 17)
            {
                return;
            }
            choosId = choosId + 1;
            if (choosId > 26)
            {
                choosId = 26;
            }
            showChoose();
        }

        private void leftHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            // For example, choosId 12 moves to 3, while ids 0 to 8 are already in the left column
            // and stay put.
            if (choosId >= 9)
            {
                choosId = choosId - 9;
                showChoose();
            }
        }

        private void rightHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            // Only ids in the first two columns can shift right; for example, 5 becomes 14.
            if (choosId < 18)
            {
                choosId = choosId + 9;
                showChoose();
            }
        }

        private void enterHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            CreatUI.getInstance().creatObj("sounds/bb_ding", transform);
            GamePorxy.getInstance().languageId = choosId + 1;
            // Stored under the languageId key so the choice survives a restart, before the Loading
            // scene is started.
            PlayerPrefs.SetInt("languageId", GamePorxy.getInstance().languageId);
            SceneManager.LoadSceneAsync("Loading");
        }

        private void escHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            isExit = true;
            // The panel is not destroyed here; it stays in place but locked until isExit is
            // cleared again.
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.SHOW_START_UI);
        }

        private void showChoose(bool isNotSound = false)
        {
            if (isNotSound == false)
            {
                CreatUI.getInstance().creatObj("sounds/bb_allBtn", transform);
            }
            jt.transform.localPosition = new Vector3(labelArr[choosId].transform.localPosition.x, labelArr[choosId].transform.localPosition.y, 0);
        }

        protected override void gameUpdate()
        {

        }
    }
}
