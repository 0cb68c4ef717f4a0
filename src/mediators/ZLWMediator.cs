/*
 * Starts as a weightless trigger, shakes sideways for ten steps after invoke with delay 1, then
 * becomes solid with gravity 3 so it drops. Once solid, staying in contact with the player costs 1
 * hp, and contact with dg or jnp objects destroys it with a death effect. Floor contact turns it
 * back into a trigger after a further delay of 1 so that it falls through, and it is destroyed
 * after a delay of 4 more.
 */
using System;
using UnityEngine;
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;

namespace Assets.scripts.mediators
{
    public class ZLWMediator : GameBaseMediator
    {
        protected override void init()
        {
            (GetComponent<CircleCollider2D>()).isTrigger = true;
            GetComponent<Rigidbody2D>().gravityScale = 0;
            invoke(doudong, 1);
        }

        public void OnDestroy()
        {
        }

        private void doudong(object obj)
        {
            transform.localPosition += new Vector3(0.1f, 0, 0);
            invoke(doudongHandler, 0.1f);
        }

        private float doudongNum = 0;
        private void doudongHandler(object obj)
        {
            doudongNum++;

            if(doudongNum % 2 == 1)
            {
                transform.localPosition -= new Vector3(0.2f, 0, 0);
            }else
            {
                transform.localPosition += new Vector3(0.2f, 0, 0);
            }

            if(doudongNum>=10)
            {
                transform.localPosition -= new Vector3(0.1f, 0, 0);
                (GetComponent<CircleCollider2D>()).isTrigger = false;
                GetComponent<Rigidbody2D>().gravityScale = 3;
                return;
            }
            invoke(doudongHandler, 0.1f);
        }

        /// <summary>
        /// Corner points half a unit from the local position, refreshed on each gameUpdate.
        /// </summary>
        protected FourPointVO fourPointVO = new FourPointVO();
        protected override void gameUpdate()
        {
            fourPointVO.lup = transform.localPosition + new Vector3(-0.5f, 0.5f,0);
            fourPointVO.rup = transform.localPosition + new Vector3(0.5f, 0.5f, 0);

            fourPointVO.ldp = transform.localPosition + new Vector3(-0.5f, -0.5f, 0);
            fourPointVO.rdp = transform.localPosition + new Vector3(0.5f, -0.5f, 0);

        }

        protected void OnCollisionStay2D(Collision2D coll)
        {
            // Contacts are ignored until the tenth shake step has run.
            if (doudongNum < 10)
                return;
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);

                GameObject deathObj = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                deathObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);//等于 size 1
                deathObj.transform.position = transform.position;
                GameObject.Destroy(this.gameObject);
            }
            // Only the text before the first underscore is compared, so jnp_2 gives jnp.
            string[] str = coll.gameObject.name.Split('_');

            if (str[0] == "dg")
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);

                GameObject deathObj = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                deathObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);//等于 size 1
                deathObj.transform.position = transform.position;

                GameObject.Destroy(this.gameObject);
                
            }else if (str[0] == "jnp")
            {
                GameObject deathObj = CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent);
                deathObj.transform.localPosition = transform.localPosition;
                GameObject.Destroy(this.gameObject);
            }
            if (cw)
                return;
            // Floor contact schedules down with delay 1, which turns the collider back into a
            // trigger and then schedules removal.
            if (str[0] == "floor")
            {
                cw = true;
                invoke(down, 1);
            }

        }

        private void down(object obj)
        {
            // Trigger mode lets it fall through the floor during the four units of delay before
            // removal.
            GetComponent<CircleCollider2D>().isTrigger = true;
            invoke(remove, 4);
        }

        private void remove(object obj)
        {
            GameObject.Destroy(this.gameObject);
        }

    }
}
