/*
 * Gear that shuttles back and forth between startPos and endPos in its parent's space at speed
 * units per second while turning 2 degrees per frame, and costs the player 3 hp for every physics
 * step of contact.
 */
using UnityEngine;
using System.Timers;

using Assets.scripts.mediators;

using Assets.scripts.lite;

using Assets.scripts.tools;

using Timer = System.Timers.Timer;
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;

namespace Assets.scripts.mediators
{
    public class ChilunMediator : GameBaseMediator
    {
        public Vector3 startPos;
        public Vector3 endPos;
        private Vector3 offSet;
        //在开始点还是结束点
        public bool isGoEnd = true;

        public float speed = 2f;//速度

        protected override void init()
        {
            // Computed once in init, so later changes to startPos or endPos are not picked up;
            // normalized gives the unit direction of travel.
            offSet = endPos - startPos;
        }

        protected override void gameUpdate()
        {
            if (isGoEnd)
            {
                transform.localPosition += offSet.normalized * speed * Time.deltaTime;//同一个速度
                // Within 0.1 of the end or past it, so a frame's step, speed times deltaTime,
                // cannot carry the gear on beyond it.
                if (Vector3.Distance(startPos, transform.localPosition) > offSet.magnitude - 0.1f)
                {
                    isGoEnd = false;
                }
            }
            else
            {
                transform.localPosition -= offSet.normalized * speed * Time.deltaTime;//同一个速度
                // Example: with start (0,0,0) and end (4,0,0), the return leg turns outward again
                // once the gear is more than 3.9 from endPos, that is within 0.1 of startPos.
                if (Vector3.Distance(endPos, transform.localPosition) > offSet.magnitude - 0.1f)
                {
                    isGoEnd = true;
                }
            }

            // The 2 degrees are fixed per frame and not scaled by deltaTime, so the spin rate
            // follows the frame rate.
            transform.transform.eulerAngles += new Vector3(0, 0, -2f);
        }

        //碰撞
        protected void OnCollisionStay2D(Collision2D coll)
        {
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(3);
            }
        }
    }
}
