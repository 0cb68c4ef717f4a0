/*
 * Shows one label per save slot, moves the marker jt beside the chosen slot and, on confirm, loads
 * or starts a game in that slot and then loads the game scene. The four control events are
 * subscribed in init and unsubscribed in OnDestroy, so the handlers act only while this object
 * lives. Every handler first checks isExit. It starts true, and confirm and Esc set it true again,
 * so input works only after isExit is cleared from outside this class.
 */
using Assets.scripts.ievent;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// Save slots, like the main menu: up and down move the cursor, confirm continues the slot or
    /// starts a new game in it, Esc goes back. Input is ignored while isExit.
    /// </summary>
    public class SaveUIMediator : GameBaseMediator
    {
        public bool isExit = true;
        /// <summary>
        /// The DLC1 panel keeps its slots apart from the normal ones.
        /// </summary>
        public bool isDLC1;
        public GameObject[] btnArr;
        public GameObject jt;
        /// <summary>
        /// Cursor over btnArr. It starts at 0 and the two move handlers keep it from 0 to
        /// btnArr.Length - 1; nothing here resets it.
        /// </summary>
        private int index;

        protected override void init()
        {
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_UP, upHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_DOWN, downHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_JUMP, enterHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_ESC, escHandler);
            // A used slot shows its chapter, an empty one the new game text.
            for (int i = 0; i < btnArr.Length; i++)
            {
                if (GamePorxy.getInstance().hasSave(i, isDLC1))
                {
                    // The label key comes from the saved map id divided by 100 with integer
                    // division: map id 305 gives sceneName3.
                    btnArr[i].GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["sceneName" + GamePorxy.getInstance().getSaveMapId(i, isDLC1) / 100];
                }
                else
                {
                    btnArr[i].GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["save_new"];
                }
            }
        }

        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_UP, upHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_DOWN, downHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_JUMP, enterHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_ESC, escHandler);
        }

        private void upHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            index--;
            // Clamped, not wrapped: Up on the first slot leaves index at 0 but still calls
            // showJiantou.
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
            if (index > btnArr.Length - 1)
            {
                index = btnArr.Length - 1;
            }
            showJiantou();
        }

        private void showJiantou()
        {
            CreatUI.getInstance().creatObj("sounds/bb_allBtn", transform);
            // Only the y of the chosen slot is taken; the marker keeps its own x, and z is forced
            // to 0.
            jt.transform.localPosition = new Vector3(jt.transform.localPosition.x, btnArr[index].transform.localPosition.y, 0);
        }

        private void enterHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            // Set before the scene load starts, so a second confirm or an Esc during the load is
            // ignored.
            isExit = true;
            CreatUI.getInstance().creatObj("sounds/bb_ding", transform);
            // loadGame and newGame receive only the slot index, so the DLC1 choice is stored on
            // the proxy before either is called.
            GamePorxy.getInstance().isDLC1 = isDLC1;
            // This is the same test the labels use in init, so a slot labelled with a chapter is
            // loaded and one labelled new is started fresh.
            if (GamePorxy.getInstance().hasSave(index, isDLC1))
            {
                GamePorxy.getInstance().loadGame(index);
            }
            else
            {
                GamePorxy.getInstance().newGame(index);
            }
            SceneManager.LoadSceneAsync("game");
        }

        private void escHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            // Set before SHOW_START_UI is sent, so later keys no longer move or confirm in this
            // panel.
            isExit = true;
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.SHOW_START_UI);
        }

        /// <summary>
        /// Nothing runs per frame; the panel reacts only to the dispatched control events.
        /// </summary>
        protected override void gameUpdate()
        {

        }
    }
}
