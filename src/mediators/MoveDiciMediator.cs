/*
 * Waits until the player's local x reaches startPosX, then latches isGo and moves this object
 * right at 3.9 units per second for the rest of its life.
 */
using Assets.scripts.model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.scripts.mediators
{
    public class MoveDiciMediator : GameBaseMediator
    {
        public bool isGo;

        protected override void init()
        {
          
        }

        private float speed = 3.9f;
        public float startPosX = 0.8f;

        protected override void gameUpdate()
        {

            if (GamePorxy.getInstance().myPlyer != null)
            {
                // Compares the player's local x with a fixed number, so the trigger depends on the
                // player's parent space. Once set, isGo is never cleared.
                if (GamePorxy.getInstance().myPlyer.transform.localPosition.x >= this.startPosX)
                {
                    this.isGo = true;
                }
            }

            if (this.isGo)
            {
                transform.localPosition += new Vector3(speed * Time.deltaTime, 0, 0);
            }
        }
    }
}
