/*
 * A door or platform that opens when a KZQ event carries its id, and closes after a timeout. init
 * computes the travel vector, subscribes to KZQ and starts a countdown that ticks every 0.1
 * seconds. OnDestroy unsubscribes. A matching event starts travel toward endPos if the door is
 * idle, and resets the countdown to num. When the count runs out, the door travels back to
 * startPos. Motion and player parenting work as in the struck platform.
 */
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.@global;
using Assets.scripts.model;

namespace Assets.scripts.mediators
{
    public class AutoDoorMediator : GameBaseMediator
    {
        /// <summary>
        /// Ticks of 0.1 seconds; 50 holds the door open for about 5 seconds after the last matching
        /// event.
        /// </summary>
        public int num=50;
        private float speed = 1f;
        private bool isGoEnd = false;
        private bool isStop = false;
        public Vector3 startPos;
        public Vector3 endPos;
        private Vector3 offSet;
        private int nowNum = 0;
        public int id;

        protected override void init()
        {
            offSet = endPos - startPos;
            // This listener must be removed in OnDestroy, or the dispatcher would keep calling a
            // destroyed object.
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
                    isGoEnd = false;
                    isStop = false;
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
            // evt.data must be a boxed int; any other type makes the cast throw.
            if (id != (int)evt.data)
            {
                return;
            }
            // Only an idle door starts opening; a repeat event while open just extends the timer.
            if (nowNum <= 0)
            {
                isGoEnd = true;
                this.isStop = false;
            }
            nowNum = num;
        }

        protected override void gameUpdate()
        {
            if (isStop)
            {
                return;
            }
            if (isGoEnd)
            {
                this.transform.localPosition += offSet.normalized * speed * Time.deltaTime;
                // The door snaps to endPos once it is within 0.1 of it or past it, then stops
                // until the countdown sends it back.
                if (Vector3.Distance(startPos, this.transform.localPosition) > offSet.magnitude - 0.1f)
                {
                    this.transform.localPosition = endPos;
                    isGoEnd = false;
                    this.isStop = true;
                }
            }
            else
            {
                this.transform.localPosition -= offSet.normalized * speed * Time.deltaTime;
                if (Vector3.Distance(endPos, this.transform.localPosition) > offSet.magnitude - 0.1f)
                {
                    this.transform.localPosition = startPos;
                    isGoEnd = true;
                    this.isStop = true;
                }
            }
        }
        protected void OnCollisionEnter2D(Collision2D coll)
        {
            // A first contact normal with negative y parents the player, so it rides the door.
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject && coll.contacts[0].normal.y < 0)
            {
                GamePorxy.getInstance().myPlyer.transform.parent = this.transform;
            }
        }

        protected void OnCollisionStay2D(Collision2D coll)
        {
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject &&
                coll.contacts[0].normal.x != 0 && GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().wallTouch == true)
            {
                GamePorxy.getInstance().myPlyer.transform.parent = this.transform;
            }
        }

        protected void OnCollisionExit2D(Collision2D coll)
        {
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.transform.parent = Camera.main.transform.parent;
            }
        }
    }
}
