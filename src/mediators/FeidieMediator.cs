/*
 * Moves a flying hazard leftward at 3 units per second along a zigzag and removes it after a fixed
 * number of timer ticks or when it is struck. updownChangeHandler, re-armed through invoke every
 * 0.05 s, flips isUp, which gameUpdate reads each frame to choose the rising or falling diagonal.
 * Contact with the player costs hit points, and contact with an object whose name prefix is dg or
 * kuwu kills it and leaves m_deathObj at its spot.
 */
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using DG.Tweening;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class FeidieMediator : GameBaseMediator
    {
        private float speed = 3f;
        private bool isUp = true;
        /// <summary>
        /// Starts mid-range, so the first rise is half length: 5 ticks up (0.25 s), then falls and
        /// rises of 10 ticks (0.5 s) each.
        /// </summary>
        private int upDownNum = 5;
        /// <summary>
        /// 200 ticks of 0.05 s gives roughly a 10 second lifetime.
        /// </summary>
        private int deathTime = 200;
        private bool isDeath;
        protected override void init()
        {
            invoke(updownChangeHandler, 0.05f);
        }

        private void updownChangeHandler(object obj)
        {
            if (isUp)
            {
                upDownNum--;
                if (upDownNum <= 0)
                {
                    isUp = false;
                }
            }
            else
            {
                upDownNum++;
                if (upDownNum >= 10)
                {
                    isUp = true;
                }
            }
            deathTime--;
            if (deathTime <= 0)
            {
                Destroy(gameObject);
                return;
            }
            invoke(updownChangeHandler, 0.05f);
        }

        protected override void gameUpdate()
        {
            if (isUp)
            {
                transform.Translate(-speed * Time.deltaTime, speed * Time.deltaTime, 0f);
            }
            else
            {
                transform.Translate(-speed * Time.deltaTime, -speed * Time.deltaTime, 0f);
            }
        }

        protected void OnCollisionEnter2D(Collision2D coll)
        {
            // Keeps a second contact in the same frame from dispatching or spawning again, since
            // Destroy only takes effect at the end of the frame.
            if (isDeath)
            {
                return;
            }
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp();
            }
            // The part of the name before the first underscore picks the reaction; a name without
            // an underscore is compared whole.
            string[] collider = coll.gameObject.name.Split('_');
            if (collider[0] == "dg")
            {
                isDeath = true;
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent).transform.localPosition = transform.localPosition;
                Destroy(gameObject);
                return;
            }
            if (collider[0] == "kuwu")
            {
                isDeath = true;
                CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent).transform.localPosition = transform.localPosition;
                // The struck kuwu is removed along with this object.
                KuwuMediator tem = coll.gameObject.GetComponent<KuwuMediator>();
                tem.remove();
                Destroy(gameObject);
            }
        }
    }
}
