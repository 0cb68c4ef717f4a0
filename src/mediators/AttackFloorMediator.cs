/*
 * A platform that moves from startPos to endPos when struck, then returns after a timeout. A
 * collision with an object whose name begins with "dg" shows a hit effect, raises
 * ACTION_ATTACK_BACK, makes the deng sprite opaque and restarts the countdown. kzqHandler ticks
 * every 0.1 seconds, and when the count reaches zero it hides deng and sends the platform back.
 * gameUpdate moves it along offSet at speed per second, and at each end it snaps to the endpoint
 * and stops. The collision handlers parent the player to the platform so it rides along, and
 * restore the player's parent on exit.
 */
using System;
using UnityEngine;
using Assets.scripts.model;
using Assets.scripts.ievent;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
    public class AttackFloorMediator : GameBaseMediator
    {
        /// <summary>
        /// Countdown length in 0.1 second ticks; 50 keeps the platform out for about 5 seconds
        /// after the last hit.
        /// </summary>
        public int num = 50;
        private int nowNum = 0;
        private float speed = 1f;
        public GameObject deng;
        public Vector3 startPos;
        public Vector3 endPos;
        private Vector3 offSet;
        private bool isGoEnd = false;
        /// <summary>
        /// Both flags start false, so on the first frames the platform moves toward startPos, snaps
        /// there and stops, waiting for a hit.
        /// </summary>
        private bool isStop = false;

        protected override void init()
        {
            nowNum = 0;
            offSet = endPos - startPos;
            // Alpha 0 hides deng until the platform is struck.
            deng.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            invoke(kzqHandler, 0.1f);
        }
        private void kzqHandler(object obj)
        {
            // A count of zero means the platform is idle; only a count that falls from 1 to 0
            // sends it back.
            if (nowNum > 0)
            {
                nowNum--;
                if (nowNum <= 0)
                {
                    deng.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                    isGoEnd = false;
                    // Clearing isStop with isGoEnd false starts the return leg in gameUpdate.
                    isStop = false;
                }
            }
            invoke(kzqHandler, 0.1f);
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
                // Within 0.1 of the end or past it, so a frame step larger than 0.2 cannot skip
                // it.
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
                // The mirror check for the return leg: distance from endPos approaches
                // offSet.magnitude at startPos. If startPos equals endPos, the threshold is -0.1,
                // so it snaps at once.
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
            // Only the part before the first underscore is compared, so "dg" and "dg_3" both
            // match.
            if (coll.gameObject.name.Split('_')[0] == "dg")
            {
                (CreatUI.getInstance().creatObj("rzItem/hitObj", this.transform.parent)).transform.localPosition = this.transform.localPosition;
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                deng.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                // While a countdown is already running, a hit only resets the timer and does not
                // change the direction of travel.
                if (nowNum <= 0)
                {
                    isGoEnd = true;
                    this.isStop = false;
                }
                nowNum = num;
            }
            // Only contacts whose first normal has negative y parent the player; side contacts are
            // handled in OnCollisionStay2D.
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject && coll.contacts[0].normal.y < 0)
            {
                GamePorxy.getInstance().myPlyer.transform.parent = this.transform;
            }
        }

        protected void OnCollisionStay2D(Collision2D coll)
        {
            // Side contacts parent the player only while its PlayerMediator reports wallTouch.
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
                // Leaving the platform hands the player back to the main camera's parent.
                GamePorxy.getInstance().myPlyer.transform.parent = Camera.main.transform.parent;
            }
        }
    }
}
