/*
 * A platform that moves back and forth between startPos and endPos at 2 units per second and
 * carries the player while they touch it. The path vector is taken once in init, so later edits to
 * either endpoint change only the turn checks, not the direction of travel. The collision handlers
 * parent the player to the platform so its motion carries them, and give the player back to the
 * camera's parent when contact ends.
 */
using Assets.scripts.model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.scripts.mediators
{
    public class MoveFloorMediator : GameBaseMediator
    {
        public bool isGoEnd = true;
        public Vector3 startPos;
        public Vector3 endPos;
        private float speed = 2f;
        private Vector3 offSet;

        protected override void init()
        {
             // Computed once; the sign of the motion depends on isGoEnd, not on re-reading the
             // endpoints.
             offSet = endPos - startPos;
        }

        protected override void gameUpdate()
        {
            if(isGoEnd)
            {
                transform.localPosition += offSet.normalized * speed * Time.deltaTime;
                // Turns within 0.1 of an end or past it, so a frame step larger than 0.2 cannot
                // skip the turn.
                if (Vector3.Distance(startPos, transform.localPosition) > offSet.magnitude - 0.1f)
                {
                    isGoEnd = false;
                }
            }
            else
            {
                transform.localPosition -= offSet.normalized * speed * Time.deltaTime;
                // The return leg uses the same rule measured from endPos. For a path of length 3,
                // the platform turns once it is more than 2.9 from endPos.
                if (Vector3.Distance(endPos, transform.localPosition) > offSet.magnitude - 0.1f)
                {
                    isGoEnd = true;
                }
            }
        }

        protected void OnCollisionEnter2D(Collision2D coll)
        {
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                // Only a contact whose first normal has a negative y parents the player, so
                // touching the platform in other directions does not carry them.
                if (coll.contacts[0].normal.y < 0f)
                {
                    GamePorxy.getInstance().myPlyer.transform.parent = this.transform;
                }
            }
        }


        protected void OnCollisionStay2D(Collision2D coll)
        {
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                // Side contacts carry the player only while their wallTouch flag is set.
                if (coll.contacts[0].normal.x != 0f && GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().wallTouch)
                {
                    GamePorxy.getInstance().myPlyer.transform.parent = this.transform;
                }
            }
        }

        protected void OnCollisionExit2D(Collision2D coll)
        {
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                // Any end of contact returns the player to the camera's parent, whichever handler
                // attached them.
                GamePorxy.getInstance().myPlyer.transform.parent = Camera.main.transform.parent;
            }
        }
    }
}
