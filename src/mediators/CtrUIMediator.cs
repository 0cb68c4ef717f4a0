/*
 * Runs the settings screen, where the player moves over a grid of labels using the game's own
 * control events, turns music and sound on or off, rebinds action keys, and then saves or discards
 * the bindings. The navigation handlers move a shared index over keyLabel, and showChoose moves
 * the kuang frame onto that label. Confirming a key slot puts the mediator into a capture state
 * through chooseKeyId; gameUpdate then polls Unity's Input for the next pressed key and writes its
 * name into the label. saveAndBack copies the labels into heroVO and PlayerPrefs only when no slot
 * is left as "--"; escHandler reloads the labels from heroVO instead.
 */
using Assets.scripts.ievent;
using Assets.scripts.global;
using UnityEngine;
using Assets.scripts.model;
using System;
using Assets.scripts.vo;
using Assets.scripts.tools;
using UnityEngine.SceneManagement;

namespace Assets.scripts.mediators
{
    public class CtrUIMediator : GameBaseMediator
    {
        /// <summary>
        /// Grid layout used by every handler: indices 0 to 5 form the left column, 6 to 11 the
        /// right column with 6 beside 0, and 12 is the single entry below both. Index 0 is the
        /// music toggle, 6 the sound toggle, 11 resets the defaults, and 1 to 5 plus 7 to 10 are
        /// the nine rebindable keys.
        /// </summary>
        public GameObject[] keyLabel;
        /// <summary>
        /// Highlight frame that showChoose moves onto the selected label.
        /// </summary>
        public GameObject kuang;
        /// <summary>
        /// While this is true, every input handler returns at once. This class only ever sets it to
        /// true (after saving or escaping), so something else must clear it before the screen
        /// reacts to input.
        /// </summary>
        public bool isExit = true;
        /// <summary>
        /// A value of -1 means the player is navigating. A value of 100 means a slot was confirmed
        /// but capture has not begun; this blocks navigation while gameUpdate still ignores keys. A
        /// value from 0 to 12 is the keyLabel index now waiting for a key press.
        /// </summary>
        private int chooseKeyId = -1;
        /// <summary>
        /// Currently highlighted keyLabel index, kept within 0 to 12.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Fills the labels from the current settings before adding listeners, then places the
        /// frame on label 0 without the navigation sound.
        /// </summary>
        protected override void init()
        {
            showKeyName();
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_UP, upHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_DOWN, downHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_LEFT, leftHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_RIGHT, rightHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_JUMP, enterHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_ESC, escHandler);
            showChoose(true);
        }
        /// <summary>
        /// Removes the same six listeners added in init, so the dispatcher no longer calls handlers
        /// of a destroyed object.
        /// </summary>
        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_UP, upHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_DOWN, downHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_LEFT, leftHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_RIGHT, rightHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_JUMP, enterHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_ESC, escHandler);
        }
        /// <summary>
        /// Moves down one row. The bottom of the left column (5) jumps to the save entry 12, and 11
        /// also reaches 12 through the increment. From 12 the increment gives 13, which the clamp
        /// pulls back to 12.
        /// </summary>
        private void downHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            if (chooseKeyId >= 0)
            {
                return;
            }
            if (index == 5)
            {
                index = 12;
            }
            else
            {
                index++;
            }
            
            if (index > 12)
            {
                index = 12;
            }
            showChoose(false);
        }
        /// <summary>
        /// Moves up one row. Index 6 is the top of the right column, so it stays put instead of
        /// dropping to 5 in the left column. Index 12 steps up to 11, and 0 is held in place by the
        /// clamp.
        /// </summary>
        private void upHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            if (chooseKeyId >= 0)
            {
                return;
            }
            if (index == 6)
            {
                return;
            }
            index--;
            if (index < 0)
            {
                index = 0;
            }
            showChoose(false);
        }
        /// <summary>
        /// Maps the right column 6 to 11 onto the same row on the left by subtracting 6, e.g. 9
        /// becomes 3. The save entry 12 goes to 5, and in the left column the key is ignored with
        /// no sound.
        /// </summary>
        private void leftHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            if (chooseKeyId >= 0)
            {
                return;
            }
            if (index > 5 && index<12)
            {
                index-=6;
                showChoose(false);
            }
          else  if (index == 12)
            {
                index = 5;
                showChoose(false);
            }
        }
        /// <summary>
        /// Maps the left column 0 to 5 across by adding 6, e.g. 2 becomes 8. Index 12 goes to 11,
        /// and in the right column the key is ignored.
        /// </summary>
        private void rightHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            if (chooseKeyId >= 0)
            {
                return;
            }
            if (index <=5)
            {
                index += 6;
                showChoose(false);
            }
          else  if (index == 12)
            {
                index = 11;
                showChoose(false);
            }
        }
        /// <summary>
        /// Acts on the highlighted entry: 0 and 6 flip music and sound, 11 puts the default names
        /// from the heroVO _mr fields into the labels, 12 tries to save, and any other index starts
        /// rebinding that slot.
        /// </summary>
        private void enterHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            if (chooseKeyId >= 0)
            {
                return;
            }
            if (index == 0)
            {
                CreatUI.getInstance().creatObj("sounds/bb_ding", transform);
                // Turning music off writes ui_closeOn and turning it on writes ui_closeOff, the
                // same pairing showKeyName uses for isMusic values other than 1 and equal to 1.
                if (GamePorxy.getInstance().isMusic == 1)
                {
                    GamePorxy.getInstance().setOpenMusic(false);
                    keyLabel[0].GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["ui_closeOn"];
                }
                else
                {
                    GamePorxy.getInstance().setOpenMusic(true);
                    keyLabel[0].GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["ui_closeOff"];
                }
            }
            else if (index == 6)
            {
                if (GamePorxy.getInstance().isSound == 1)
                {
                    GamePorxy.getInstance().setOpenSound(false);
                    keyLabel[6].GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["ui_closeOn"];
                }
                else
                {
                    GamePorxy.getInstance().setOpenSound(true);
                    keyLabel[6].GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["ui_closeOff"];
                }
                CreatUI.getInstance().creatObj("sounds/bb_ding", transform);
            }
            else
            {
                CreatUI.getInstance().creatObj("sounds/bb_ding", transform);
                if (index == 11)
                {
                    // Restores the defaults on screen only. Nothing is stored until saveAndBack
                    // succeeds, and escHandler would bring back the saved names.
                    keyLabel[1].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_moveU_mr;
                    keyLabel[2].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_moveD_mr;
                    keyLabel[3].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_moveL_mr;
                    keyLabel[4].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_moveR_mr;
                    keyLabel[5].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_attack_mr;
                    keyLabel[7].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_jump_mr;
                    keyLabel[8].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_hd_mr;
                    keyLabel[9].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_ss_mr;
                    keyLabel[10].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_esc_mr;
                } else if (index == 12)
                {
                    saveAndBack();
                }
                else
                {
                    keyLabel[index].GetComponent<UILabel>().text = GamePorxy.getInstance().languageDic[GamePorxy.getInstance().languageId]["set"];
                    keyLabel[index].GetComponent<UILabel>().color = new Color(0.9f, 0.9f, 0.9f, 1);
                    // The value 100 fails gameUpdate's capture check. Until setKeyId runs 0.1
                    // seconds later, navigation stays locked, and the press that confirmed the
                    // slot cannot be captured in the same frame.
                    chooseKeyId = 100;
                    // Passes the label object itself, which setKeyId maps back to its index.
                    invoke(setKeyId, 0.1f, keyLabel[index]);
                }
            }
        }
        /// <summary>
        /// Checks the nine rebindable labels (1 to 10, skipping the sound toggle at 6) before
        /// saving. A slot showing "--" was blanked by same() and blocks the save.
        /// </summary>
        private void saveAndBack()
        {
            bool isChange = true;
            for (int i = 1; i <= 10; i++)
            {
                if (i == 6)
                {
                    continue;
                }
                // Each blank slot turns red now, white at 0.2 s, red at 0.4 s and white at 0.6 s,
                // while the loop goes on to mark every other blank slot.
                if (keyLabel[i].GetComponent<UILabel>().text == "--")
                {
                    isChange = false;
                    keyLabel[i].GetComponent<UILabel>().color = new Color(1, 0.5f, 0.5f, 1);
                    invoke(txtWriteColorBack, 0.2f, i);
                    invoke(txtRedColorBack, 0.4f, i);
                    invoke(txtWriteColorBack, 0.6f, i);
                }
            }
            // On success, each label name is copied into heroVO and stored in PlayerPrefs under
            // the matching field name, and the start UI is requested. isExit is set so the
            // handlers ignore later input.
            if (isChange)
            {
                isExit = true;
                GamePorxy.getInstance().heroVO.key_moveU = keyLabel[1].GetComponent<UILabel>().text;
                PlayerPrefs.SetString("key_moveU", GamePorxy.getInstance().heroVO.key_moveU);
                GamePorxy.getInstance().heroVO.key_moveD = keyLabel[2].GetComponent<UILabel>().text;
                PlayerPrefs.SetString("key_moveD", GamePorxy.getInstance().heroVO.key_moveD);
                GamePorxy.getInstance().heroVO.key_moveL = keyLabel[3].GetComponent<UILabel>().text;
                PlayerPrefs.SetString("key_moveL", GamePorxy.getInstance().heroVO.key_moveL);
                GamePorxy.getInstance().heroVO.key_moveR = keyLabel[4].GetComponent<UILabel>().text;
                PlayerPrefs.SetString("key_moveR", GamePorxy.getInstance().heroVO.key_moveR);
                GamePorxy.getInstance().heroVO.key_attack = keyLabel[5].GetComponent<UILabel>().text;
                PlayerPrefs.SetString("key_attack", GamePorxy.getInstance().heroVO.key_attack);
                GamePorxy.getInstance().heroVO.key_jump = keyLabel[7].GetComponent<UILabel>().text;
                PlayerPrefs.SetString("key_jump", GamePorxy.getInstance().heroVO.key_jump);
                GamePorxy.getInstance().heroVO.key_hd = keyLabel[8].GetComponent<UILabel>().text;
                PlayerPrefs.SetString("key_hd", GamePorxy.getInstance().heroVO.key_hd);
                GamePorxy.getInstance().heroVO.key_ss = keyLabel[9].GetComponent<UILabel>().text;
                PlayerPrefs.SetString("key_ss", GamePorxy.getInstance().heroVO.key_ss);
                GamePorxy.getInstance().heroVO.key_esc = keyLabel[10].GetComponent<UILabel>().text;
                PlayerPrefs.SetString("key_esc", GamePorxy.getInstance().heroVO.key_esc);
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.SHOW_START_UI);
            }
        }
        /// <summary>
        /// Called through invoke with the label index boxed as an object, as part of the blink
        /// started in saveAndBack.
        /// </summary>
        private void txtRedColorBack(object obj)
        {
            int id = (int)obj;
            keyLabel[id].GetComponent<UILabel>().color = new Color(1, 0.5f, 0.5f, 1);
        }
        private void txtWriteColorBack(object obj)
        {
            int id = (int)obj;
            keyLabel[id].GetComponent<UILabel>().color = new Color(1, 1, 1, 1);
        }
        /// <summary>
        /// Leaves without saving: showKeyName overwrites any edited labels with the values still
        /// held in heroVO, then the start UI is shown.
        /// </summary>
        private void escHandler(GEvent evt)
        {
            if (isExit)
            {
                return;
            }
            isExit = true;
            showKeyName();
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.SHOW_START_UI);
        }
        /// <summary>
        /// Moves the frame to the selected label's local x and y, with z set to 0. Passing
        /// isNotSound as true skips the bb_allBtn click.
        /// </summary>
        private void showChoose(bool isNotSound = false)
        {
            if (!isNotSound)
            {
                CreatUI.getInstance().creatObj("sounds/bb_allBtn", transform);
            }
            kuang.transform.localPosition = new Vector3(keyLabel[index].transform.localPosition.x, keyLabel[index].transform.localPosition.y, 0);
        }

        /// <summary>
        /// Finds the label's index by reference comparison. If no label matches, chooseKeyId stays
        /// at 100 and capture never starts.
        /// </summary>
        private void setKeyId(object obj)
        {
            int n = keyLabel.Length;
            for (int i = 0; i < n; i++)
            {
                if ((object)keyLabel[i] == obj)
                {
                    chooseKeyId = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Writes the saved state into every label except 11 and 12: toggle texts for 0 and 6,
        /// heroVO key names for the rest.
        /// </summary>
        private void showKeyName()
        {
            if (GamePorxy.getInstance().isMusic == 1)
            {
                keyLabel[0].GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["ui_closeOff"];
            }
            else
            {
                keyLabel[0].GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["ui_closeOn"];
            }
            keyLabel[1].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_moveU;
            keyLabel[2].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_moveD;
            keyLabel[3].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_moveL;
            keyLabel[4].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_moveR;
            keyLabel[5].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_attack;
            if (GamePorxy.getInstance().isSound == 1)
            {
                keyLabel[6].GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["ui_closeOff"];
            }
            else
            {
                keyLabel[6].GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["ui_closeOn"];
            }
            keyLabel[7].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_jump;
            keyLabel[8].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_hd;
            keyLabel[9].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_ss;
            keyLabel[10].GetComponent<UILabel>().text = GamePorxy.getInstance().heroVO.key_esc;
        }
        /// <summary>
        /// Polls for a new key only while a real slot index is waiting; -1 and the 100 marker are
        /// both skipped.
        /// </summary>
        protected override void gameUpdate()
        {
            if (chooseKeyId >= 0 && chooseKeyId < 100)
            {
                getKeyDownCode();
            }
        }
        /// <summary>
        /// Walks all KeyCode values in enum order and takes the first one pressed this frame, so
        /// when several keys go down together only the earliest in the enum is used. same() blanks
        /// the other slots first, then the chosen slot gets the key name and its grey colour is
        /// reset to white, and capture ends with chooseKeyId back at -1. Returns KeyCode.None when
        /// no key went down.
        /// </summary>
        public KeyCode getKeyDownCode()
        {
            if (Input.anyKeyDown)
            {
                foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
                {
                    if (Input.GetKeyDown(key))
                    {
                        same(key.ToString());
                        keyLabel[chooseKeyId].GetComponent<UILabel>().text = key.ToString();
                        keyLabel[chooseKeyId].GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1);
                        chooseKeyId = -1;
                        return key;
                    }
                }
            }
            return KeyCode.None;
        }
        /// <summary>
        /// Blanks to "--" every rebindable slot (1 to 10 except 6) whose text matches the new key
        /// name. For example, taking the key shown in slot 3 while setting slot 8 leaves slot 3 as
        /// "--", and saveAndBack then refuses to save until slot 3 is set again.
        /// </summary>
        private void same(string str)
        {
            for (int i = 1; i <= 10; i++)
            {
                if (i != 6 && keyLabel[i].GetComponent<UILabel>().text == str)
                {
                    keyLabel[i].GetComponent<UILabel>().text = "--";
                }
            }
        }
    }

}
