/*
 * Drives a skill-purchase grid and a two-option confirmation panel from the global controller
 * events. The direction handlers move index over btnArr, or okIndex over okBtnArr while isOkPanel
 * is set. showJiantou then moves the matching cursor, and for the grid showMsg copies the selected
 * item's sprites, text and cost into the detail area. Enter buys a skill by changing GamePorxy
 * data and redrawing through shuaxin, and Esc toggles the confirmation panel. Every handler does
 * nothing while isExit is true.
 */
using Assets.scripts.ievent;
using Assets.scripts.global;
using Assets.scripts.model;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class SkillUIMediator : GameBaseMediator
    {
        /// <summary>
        /// Starts true and nothing in this class sets it false, so input stays ignored until
        /// outside code clears it; enterHandler sets it true again before leaving for the map.
        /// </summary>
        public bool isExit = true;
        public GameObject[] btnArr;
        public GameObject msgIconPanel;
        public GameObject nameTxt;
        public GameObject msgTxt;
        public GameObject moneyTxt;
        public GameObject jt;
        /// <summary>
        /// Grid position 0 to 15: up and down step inside each block of four (0-3, 4-7, 8-11,
        /// 12-15), and left and right jump between blocks by 4, so btnArr needs at least 16
        /// entries.
        /// </summary>
        private int index;

        public GameObject okPanel;
        public GameObject okJt;
        public GameObject[] okBtnArr;
        private int okIndex;

        /// <summary>
        /// While true, up and down choose okIndex 0 or 1, left and right are ignored, and Enter
        /// acts on okIndex instead of buying.
        /// </summary>
        private bool isOkPanel;

        protected override void init()
        {
            // Both panels start transparent; showJiantou(true) places the cursor on btnArr[0] and
            // fills the details without the move sound.
            okPanel.GetComponent<UIPanel>().alpha = 0;
            GetComponent<UIPanel>().alpha = 0;
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_UP, upHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_DOWN, downHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_LEFT, leftHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_RIGHT, rightHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_JUMP, enterHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_ESC, escHandler);
            showJiantou(true);
        }


        public void OnDestroy()
        {
            // Removes exactly the six handlers init added, so the shared dispatcher keeps no
            // callbacks into this destroyed object.
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_UP, upHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_DOWN, downHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_LEFT, leftHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_RIGHT, rightHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_JUMP, enterHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_ESC, escHandler);
        }

        private void leftHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }

            if (isOkPanel)
            {
                return;
            }

            // Index 5 becomes 9; from 12 to 15 it stays, though the move sound still plays.
            if (index < 12)
            {
                index += 4;
            }
            showJiantou();
        }

        private void rightHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }

            if (isOkPanel)
            {
                return;
            }

            // Index 9 becomes 5; indices 0 to 3 stay.
            if (index >= 4)
            {
                index -= 4;
            }
            showJiantou();
        }

        private void upHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }

            if (isOkPanel)
            {
                okIndex = 0;
                showJiantou();
                return;
            }

            // 3, 7, 11 and 15 are the top of their block, so up leaves them unchanged; 6 becomes
            // 7.
            if (index == 3 || index == 7 || index == 11 || index == 15)
            {

            }
            else
            {
                index++;
            }
            showJiantou();
        }

        private void downHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }

            if (isOkPanel)
            {
                okIndex = 1;
                showJiantou();
                return;
            }

            // 0, 4, 8 and 12 are the bottom of their block; 6 becomes 5.
            if (index == 0 || index == 4 || index == 8 || index == 12)
            {

            }
            else
            {
                index--;
            }
            showJiantou();
        }

        private void showJiantou(bool isNotSound = false)
        {
            if (!isNotSound)
            {
                CreatUI.getInstance().creatObj("sounds/bb_allBtn", transform);
            }

            // With the confirmation panel open only okJt moves, and the details keep showing the
            // last grid selection.
            if (isOkPanel)
            {
                okJt.transform.localPosition = okBtnArr[okIndex].transform.localPosition;
                return;
            }

            jt.transform.localPosition = btnArr[index].transform.localPosition;
            showMsg();
        }

        public void shuaxin()
        {
            int lens = btnArr.Length;
            for (int i = 0; i < lens; i++)
            {
                // Each item redraws from the updated GamePorxy data before the details are
                // refreshed.
                btnArr[i].GetComponent<SkillItemMediator>().show();
            }
            showMsg();
        }

        private void showMsg()
        {
            int i = btnArr[index].GetComponent<SkillItemMediator>().skillId;
            msgIconPanel.GetComponent<SkillItemMediator>().di.GetComponent<UISprite>().spriteName = btnArr[index].GetComponent<SkillItemMediator>().di.GetComponent<UISprite>().spriteName;
            msgIconPanel.GetComponent<SkillItemMediator>().icon.GetComponent<UISprite>().spriteName = btnArr[index].GetComponent<SkillItemMediator>().icon.GetComponent<UISprite>().spriteName;
            // Locked skills hide name and cost behind question marks; skillId 17 shows the jnpLock
            // text instead of skillLock.
            if (btnArr[index].GetComponent<SkillItemMediator>().isLock)
            {
                nameTxt.GetComponent<UILabel>().text = "????";
                if (btnArr[index].GetComponent<SkillItemMediator>().skillId == 17)
                {
                    msgTxt.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["jnpLock"];
                }
                else
                {
                    msgTxt.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["skillLock"];
                }
                moneyTxt.GetComponent<UILabel>().text = "??/" + GamePorxy.getInstance().heroVO.money;
                moneyTxt.GetComponent<UILabel>().color = new Color(1, 1, 1, 1);
            }
            else
            {
                nameTxt.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["skillName" + i];
                var msg = GamePorxy.getInstance().getLanguage()["skillMsg" + i];
                msgTxt.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["skillMsg" + i];

                var skillMoney = GamePorxy.getInstance().skillMoneyArr[i];
                moneyTxt.GetComponent<UILabel>().text = skillMoney + "/" + GamePorxy.getInstance().heroVO.money;
                // A cost of 300 with 250 money shows 300/250 in red; with 300 money it stays
                // white.
                if (skillMoney <= GamePorxy.getInstance().heroVO.money)
                {
                    moneyTxt.GetComponent<UILabel>().color = new Color(1, 1, 1, 1);
                }
                else
                {
                    moneyTxt.GetComponent<UILabel>().color = new Color(1, 0, 0, 1);
                }
            }
        }

        private void escHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            // Opening the panel always resets the choice to okIndex 0.
            if (isOkPanel)
            {
                isOkPanel = false;
                okPanel.GetComponent<UIPanel>().alpha = 0;
            }
            else
            {
                isOkPanel = true;
                okPanel.GetComponent<UIPanel>().alpha = 1;
                okIndex = 0;
                showJiantou();
            }
        }

        private void enterHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }

            CreatUI.getInstance().creatObj("sounds/bb_ding", transform);

            if (isOkPanel)
            {
                switch (okIndex)
                {
                    case 0:
                        isExit = true;
                        // The map scene is parented to the fifth ancestor before the fourth
                        // ancestor, which holds this object, is destroyed, so the new scene
                        // survives that destroy.
                        CreatUI.getInstance().creatScene("map/map_" + GamePorxy.getInstance().mapId).transform.parent = transform.parent.parent.parent.parent.parent;
                        Destroy(transform.parent.parent.parent.parent.gameObject);
                        break;
                    case 1:
                        isOkPanel = false;
                        okPanel.GetComponent<UIPanel>().alpha = 0;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                var i = btnArr[index].GetComponent<SkillItemMediator>().skillId;
                // Only items reporting isMayLvup are bought: 500 money and a cost of 300 leave
                // 200, the skill is marked 1 in skillIdArr, and initSkillData runs before shuaxin
                // redraws.
                if (btnArr[index].GetComponent<SkillItemMediator>().isMayLvup)
                {
                    GamePorxy.getInstance().heroVO.money -= GamePorxy.getInstance().skillMoneyArr[i];
                    GamePorxy.getInstance().skillIdArr[i] = 1;
                    GamePorxy.getInstance().initSkillData();
                    shuaxin();
                }
            }
        }

        protected override void gameUpdate()
        {

        }
    }
}
