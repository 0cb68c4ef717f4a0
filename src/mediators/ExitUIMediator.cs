/*
 * Runs a four-entry menu driven by dispatcher control events: up and down move jt beside one of
 * btnArr, and jump activates the highlighted entry. The isExit flag gates all input and is true
 * whenever a slide is running, so presses that arrive mid-animation are dropped. init registers
 * the handlers and slides msg in from y 1080, and only moveOkHandler, called at the end of that
 * slide, opens input. Closing slides msg back up, then restores Time.timeScale, returns control to
 * the player and destroys this object. The control entry swaps msg for ctrPanel until
 * SHOW_START_UI swaps them back.
 */
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.square;
using Assets.scripts.global;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace Assets.scripts.mediators
{
    public class ExitUIMediator : GameBaseMediator
    {
        /// <summary>
        /// Entries in menu order; index runs from 0 to 3 over them, so at least four are needed.
        /// </summary>
        public GameObject[] btnArr;
        public GameObject jt;
        private int index = 0;
        public GameObject msg;
        public GameObject ctrPanel;
        /// <summary>
        /// Starts true so input is ignored until the opening slide completes; every path that
        /// starts a slide-out sets it true first.
        /// </summary>
        public bool isExit = true;
        protected override void init()
        {
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_UP, upHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_DOWN, downHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_JUMP, enterHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_ESC, escHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.SHOW_START_UI, showExitUIHandler);
            // Places jt on the first entry without the click sound.
            showJiantou(true);

            //动画显示
            msg.transform.localPosition = new Vector3(0, 1080, 0);
            // ctrPanel is parked off-screen as well so only msg shows; it slides in later through
            // ctrBtnOnPressHandler.
            ctrPanel.transform.localPosition = new Vector3(0, 1080, 0);
            moveTo(msg, 0, 0, 30, moveOkHandler);
        }

        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_UP, upHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_DOWN, downHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_JUMP, enterHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_ESC, escHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.SHOW_START_UI, showExitUIHandler);
        }

        private void moveOkHandler(GameObject obj)
        {
            isExit = false;
        }

        private void upHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            // Clamped rather than wrapped: pressing up on entry 0 stays on 0 but still plays the
            // click.
            index--;
            if (index < 0)
            {
                index = 0;
            }
            showJiantou();
        }

        private void downHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            index++;
            if (index > 3)
            {
                index = 3;
            }
            showJiantou();
        }

        private void showJiantou(bool isNotSound = false)
        {
            if (!isNotSound)
            {
                CreatUI.getInstance().creatObj("sounds/bb_allBtn", transform);
            }
            // Only the y is taken from the entry and jt keeps its own x, so the entries have to
            // line up in one column.
            jt.transform.localPosition = new Vector3(jt.transform.localPosition.x, btnArr[index].transform.localPosition.y, 0);
        }

        private void enterHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            CreatUI.getInstance().creatObj("sounds/bb_ding", transform);

            // Entry 0 closes the menu, 1 opens the control panel, 2 returns to the start scene and
            // 3 quits.
            switch (index)
            {
                case 0:
                    escHandler();
                    break;
                case 1:
                    ctrBtnOnPressHandler();
                    break;
                case 2:
                    // Blocks further input while the scene loads and puts time back to normal
                    // speed, since timeScale is global and would carry into the loaded scene.
                    isExit = true;
                    Time.timeScale = 1f;
                    SceneManager.LoadSceneAsync("start");
                    break;
                case 3:
                    exitBtnOnPressHandler();
                    break;
            }
        }

        private void escHandler(GEvent evt = null)
        {
            if (isExit)
            {
                return;
            }
            // Set before the slide starts so a second escape or jump during the tween is ignored.
            isExit = true;
            moveTo(msg, 0, 1080, 30, moveUpOkHandler);
        }

        private void moveUpOkHandler(GameObject obj)
        {
            // Runs only after msg has left the screen: time returns to normal speed and the
            // player's notCtr flag is cleared before this menu destroys itself.
            Time.timeScale = 1f;
            GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().notCtr = false;
            Destroy(gameObject);
        }

        private void ctrBtnOnPressHandler()
        {
            if (isExit)
            {
                return;
            }
            isExit = true;
            moveTo(msg, 0, 1080, 30, ctrPanelMoveHandler);
        }

        /// <summary>
        /// Chained from msg's slide-out so the two panels are never on screen together.
        /// </summary>
        private void ctrPanelMoveHandler(GameObject obj)
        {
            moveTo(ctrPanel, 0, 0, 30, ctrPanelMoveOkHandler);
        }

        private void ctrPanelMoveOkHandler(GameObject obj)
        {
            // Hands input to the control panel; this menu keeps isExit true meanwhile, so the two
            // never react to the same key.
            ctrPanel.GetComponent<CtrUIMediator>().isExit = false;
        }

        private void showExitUIHandler(GEvent evt)
        {
            // Not gated by isExit, because this menu stays locked while the control panel is up;
            // it reverses the ctrBtnOnPressHandler chain, and moveOkHandler at its end reopens
            // input.
            moveTo(ctrPanel, 0, 1080, 30, ctrPanelMoveBackHandler);
        }

        private void ctrPanelMoveBackHandler(GameObject obj)
        {
            moveTo(msg, 0, 0, 30, moveOkHandler);
        }

        private void exitBtnOnPressHandler()
        {
            if (isExit)
            {
                return;
            }
            // Set before quitting so further presses are ignored where Application.Quit has no
            // effect, such as in the editor.
            isExit = true;
            Application.Quit();
        }


        protected override void gameUpdate()
        {

        }
    }
}
