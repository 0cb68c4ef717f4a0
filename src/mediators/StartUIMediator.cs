/*
 * Runs the four-entry start menu: up and down move index between 0 and 3 and align jt with the
 * chosen button, and Enter turns index into an action. Every handler ignores input while isExit is
 * true, which is its starting value, so the menu reacts only after the start scene clears the
 * flag.
 */
using Assets.scripts.ievent;
using Assets.scripts.global;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class StartUIMediator : GameBaseMediator
    {
        /// <summary>
        /// Cleared by the start scene once this panel has moved in; each button handler sets it
        /// true again.
        /// </summary>
        public bool isExit = true;
        public GameObject[] btnArr;
        public GameObject jt;
        private int index;

        protected override void init()
        {
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_UP, upHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_DOWN, downHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_JUMP, enterHandler);
        }

        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_UP, upHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_DOWN, downHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_JUMP, enterHandler);
        }

        private void upHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }

            // Clamped rather than wrapped: up at 0 stays at 0, but the move sound still plays.
            index--;
            if(index < 0)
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

        private void showJiantou()
        {
            CreatUI.getInstance().creatObj("sounds/bb_allBtn", transform);
            // Only y follows the selected button; jt keeps its own x, and z is set to 0.
            jt.transform.localPosition = new Vector3(jt.transform.localPosition.x, btnArr[index].transform.localPosition.y, 0);
        }

        private void enterHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            CreatUI.getInstance().creatObj("sounds/bb_ding", transform);

            // 0 dispatches SHOW_SAVE_UI, 1 SHOW_CTR_UI, 2 SHOW_LA_UI and 3 quits; any other index
            // does nothing.
            switch (index)
            {
                case 0:
                    startBtnOnPressHandler();
                    break;
                case 1:
                    ctrBtnOnPressHandler();
                    break;
                case 2:
                    laBtnOnPressHandler();
                    break;
                case 3:
                    exitBtnOnPressHandler();
                    break;
                default:
                    break;
            }
        }

        private void startBtnOnPressHandler()
        {
            if (isExit)
            {
                return;
            }
            // Setting isExit before dispatching blocks further input from this menu while the next
            // panel moves in.
            isExit = true;
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.SHOW_SAVE_UI);
        }

        private void startDLC1BtnOnPressHandler()
        {
            if (isExit)
            {
                return;
            }
            isExit = true;
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.SHOW_SAVE_UI_DLC1);
        }

        private void ctrBtnOnPressHandler()
        {
            if (isExit)
            {
                return;
            }
            isExit = true;
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.SHOW_CTR_UI);
        }

        private void laBtnOnPressHandler()
        {
            if (isExit)
            {
                return;
            }
            isExit = true;
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.SHOW_LA_UI);
        }

        private void exitBtnOnPressHandler()
        {
            if (isExit)
            {
                return;
            }
            // isExit is left false here; Application.Quit does nothing inside the Unity editor.
            Application.Quit();
        }

        protected override void gameUpdate()
        {

        }
    }
}
