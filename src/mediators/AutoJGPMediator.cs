/*
 * Switches off the jg object for a while each time a KZQ event carries this id, and switches it
 * back on when a countdown ticking every 0.1 seconds reaches zero. A repeat event while jg is off
 * only resets the countdown. The KZQ listener is added in init and removed in OnDestroy.
 */
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.@global;
using Assets.scripts.model;

namespace Assets.scripts.mediators
{
    public class AutoJGPMediator : GameBaseMediator
    {
        /// <summary>
        /// 35 ticks of 0.1 seconds keep jg off for about 3.5 seconds after the last matching event.
        /// </summary>
        public int num=35;
        private int nowNum = 0;
        public int id;
        public GameObject jg;

        protected override void init()
        {
            Dispatcher.getInstance().addEventListener(GlobalEvent.KZQ, kzqHandler);
            invoke(runHandler, 0.1f);
        }
        private void runHandler(object obj)
        {
            if (nowNum > 0)
            {
                nowNum--;
                if (nowNum <= 0)
                {
                    jg.SetActive(true);
                }
            }
            invoke(runHandler, 0.1f);
        }
        public void OnDestroy()
        {
           Dispatcher.getInstance().removeEventListener(GlobalEvent.KZQ, kzqHandler);
        }
        private void kzqHandler(GEvent evt)
        {
            // evt.data must be a boxed int, or the cast throws.
            if (id != (int)evt.data)
            {
                return;
            }
            if (nowNum <= 0)
            {
                jg.SetActive(false);
            }
            nowNum = num;
        }

        protected override void gameUpdate()
        {
        }
    }
}
