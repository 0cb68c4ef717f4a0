/*
 * Rocks its object back and forth about the z axis, and takes 3 hp from the player on every
 * physics step the two stay in contact.
 */
using Assets.scripts.ievent;
using Assets.scripts.model;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class CuibaiMediator : GameBaseMediator
    {
        public float speed = 0.4f;
        public int maxNum = 50;
        private int num = 0;
        private bool isLeft = true;
        protected override void init()
        {
            
        }
        /// <summary>
        /// Each call turns by speed degrees and updates num. With the defaults of 0.4 and 50, the
        /// first swing goes 20 degrees one way; after that it swings between -20 and +20 degrees of
        /// the starting angle. The step happens per call and is not scaled by time.
        /// </summary>
        protected override void gameUpdate()
        {
            if (isLeft)
            {
                transform.eulerAngles += new Vector3(0, 0, -speed);
                num++;
                if (num >= maxNum)
                {
                    isLeft = false;
                }
            }
            else
            {
                transform.eulerAngles += new Vector3(0, 0, speed);
                num--;
                if (num <= -maxNum)
                {
                    isLeft = true;
                }
            }
        }
        protected void OnCollisionStay2D(Collision2D coll)
        {
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(3);
            }
        }
    }
}
