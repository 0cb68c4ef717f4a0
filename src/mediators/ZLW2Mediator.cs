/*
 * Holds an object still until the player comes within 4 units, then shakes it sideways for ten
 * steps, lets it fall under gravity and destroys it after invoke with delay 4. Touching the player
 * costs 1 hp; touching an object whose name before the first underscore is dg or jnp destroys it
 * with a death effect, and a dg contact also dispatches ACTION_ATTACK_BACK.
 */
using System;
using UnityEngine;
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;

namespace Assets.scripts.mediators
{
    public class ZLW2Mediator : GameBaseMediator
    {
        protected override void init()
        {
            GetComponent<Rigidbody2D>().gravityScale = 0;

        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Set once the player is near, so the shake starts only one time.
        /// </summary>
        private bool isRun = false;
        private void doudong()
        {
            // Shifting +0.1 first makes the alternating ±0.2 steps swing around the start:
            // positions run +0.1, -0.1, +0.1 and so on, and the final -0.1 after step ten returns
            // the object to the start.
            transform.localPosition += new Vector3(0.1f, 0, 0);
            invoke(doudongHandler, 0.1f);
        }

        private float doudongNum = 0;
        private void doudongHandler(object obj)
        {
            doudongNum++;

            if (doudongNum % 2 == 1)
            {
                transform.localPosition -= new Vector3(0.2f, 0, 0);
            }
            else
            {
                transform.localPosition += new Vector3(0.2f, 0, 0);
            }

            if (doudongNum >= 10)
            {
                transform.localPosition -= new Vector3(0.1f, 0, 0);
                // Gravity 3 lets the object drop once the shake ends.
                GetComponent<Rigidbody2D>().gravityScale = 3;
                invoke(remove, 4);
                return;
            }
            invoke(doudongHandler, 0.1f);
        }


        protected override void gameUpdate()
        {
            if (isRun)
                return;

            if (GamePorxy.getInstance().myPlyer == null)
                return;
            // Distance is measured between world positions.
            if ((transform.position - GamePorxy.getInstance().myPlyer.transform.position).magnitude < 4)
            {
                isRun = true;
                doudong();
            }
        }

        protected void OnCollisionEnter2D(Collision2D coll)
        {
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);

                GameObject deathObj = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                deathObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);//等于 size 1
                deathObj.transform.position = transform.position;
                GameObject.Destroy(this.gameObject);
            }
            // Splitting on '_' compares only the text before the first underscore, so dg_01 gives
            // dg.
            string[] str = coll.gameObject.name.Split('_');

            if (str[0] == "dg")
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);

                GameObject deathObj = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                deathObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);//等于 size 1
                deathObj.transform.position = transform.position;

                GameObject.Destroy(this.gameObject);

            }
            if (str[0] == "jnp")
            {
                GameObject deathObj = CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent);
                deathObj.transform.localPosition = transform.localPosition;
                GameObject.Destroy(this.gameObject);
            }

        }

        private void remove(object obj)
        {
            GameObject.Destroy(this.gameObject);
        }

    }
}
