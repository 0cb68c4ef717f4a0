/*
 * Polls the bound keys each frame while isCtr is set and sends one CTR_ event for each key pressed
 * that frame. On an object with a PlayerMediator it then hands the frame to ctrUpdate unless
 * notCtr is set. Key names from heroVO become a KeyCode through toKeyCode.
 */
using System;
using Assets.scripts.ievent;
using UnityEngine;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// Turns the bound keys into CTR_* events while isCtr is set. The bindings are KeyCode names
    /// in heroVO. On the hero it also lets the hero read the keys.
    /// </summary>
    public class HeroControl : MonoBehaviour
    {
        /// <summary>
        /// While false, no events are sent and the hero reads no keys.
        /// </summary>
        public bool isCtr;

        private void Update()
        {
            if (!isCtr)
            {
                return;
            }
            if (isKeyDown(GamePorxy.getInstance().heroVO.key_moveU))
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.CTR_UP);
            }
            if (isKeyDown(GamePorxy.getInstance().heroVO.key_moveD))
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.CTR_DOWN);
            }
            if (isKeyDown(GamePorxy.getInstance().heroVO.key_moveL))
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.CTR_LEFT);
            }
            if (isKeyDown(GamePorxy.getInstance().heroVO.key_moveR))
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.CTR_RIGHT);
            }
            // Jump and enter both send CTR_JUMP, and pressing both in one frame still sends it
            // only once.
            if (isKeyDown(GamePorxy.getInstance().heroVO.key_jump) || isKeyDown(GamePorxy.getInstance().heroVO.key_enter))
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.CTR_JUMP);
            }
            if (isKeyDown(GamePorxy.getInstance().heroVO.key_esc))
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.CTR_ESC);
            }
            // Without a PlayerMediator on this object, only the events are sent.
            PlayerMediator player = GetComponent<PlayerMediator>();
            if (player != null && !player.notCtr)
            {
                player.ctrUpdate();
            }
        }

        public static KeyCode toKeyCode(string keyName)
        {
            KeyCode key;
            // A null, empty or misspelled name gives KeyCode.None instead of throwing.
            return Enum.TryParse(keyName, out key) ? key : KeyCode.None;
        }

        private static bool isKeyDown(string keyName)
        {
            KeyCode key = toKeyCode(keyName);
            // An unparsed name returns false without asking Input.
            return key != KeyCode.None && Input.GetKeyDown(key);
        }
    }
}
