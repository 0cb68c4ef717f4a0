/*
 * Runs a walking monster that patrols between startPos and endPos, turns near each end, and dies
 * from player weapon hits. init fixes the travel vector. gameUpdate moves along it every frame.
 * The turn points are tested by distance from the opposite end, so the path can point in any
 * direction. Collisions damage the player on contact, and named weapons kill the monster, which
 * then spawns effects, may drop an item, and destroys itself.
 */
using Assets.scripts.global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.utils;
using Assets.scripts.vo;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class AGMonsterMediator : GameBaseMediator
    {
        public bool isGoEnd = true;
        public Vector3 startPos;
        public Vector3 endPos;
        /// <summary>
        /// Set in init as endPos - startPos. Its magnitude is the path length used by both turn
        /// tests.
        /// </summary>
        private Vector3 offSet;
        private float speed = 1.5f;
        private bool isDeath;

        protected override void init()
        {
            offSet = endPos - startPos;
        }
        /// <summary>
        /// If startPos equals endPos, the magnitude is 0 and the normalized vector is zero. The
        /// monster then stands still while isGoEnd toggles every frame.
        /// </summary>
        protected override void gameUpdate()
        {
            if (isGoEnd)
            {
                transform.localPosition +=  offSet.normalized * speed * Time.deltaTime;

                transform.eulerAngles = new Vector3(0,180,0);

                // Turns within 0.1 of the end point or past it, so a long frame that steps over
                // the zone cannot carry it on beyond the end.
                if (Vector3.Distance(startPos, transform.localPosition) > offSet.magnitude - 0.1f)
                {
                    isGoEnd = false;
                }
            }
            else
            {
                transform.localPosition -= offSet.normalized * speed * Time.deltaTime;
                transform.eulerAngles = new Vector3(0, 0, 0);
                // Same rule on the way back, measured from endPos. Trace: start (0,0), end (4,0).
                // Outbound it turns once x passes 3.9. Returning it turns once it is more than 3.9
                // from the end, that is once x drops below 0.1.
                if (Vector3.Distance(endPos, transform.localPosition) > offSet.magnitude - 0.1f)
                {
                    isGoEnd = true;
                }
            }

          

        }


        /// <summary>
        /// isDeath stops a second hit in the same frame from repeating the death effects before
        /// Destroy runs. Player contact costs the player 1 hp and leaves the monster alive. The
        /// name prefix before the first underscore chooses the case.
        /// </summary>
        protected void OnCollisionEnter2D(Collision2D coll)
        {
            if (isDeath) return;
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
            }
            string[] ns = coll.gameObject.name.Split('_');
            if (ns[0] == "dg")
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                isDeath = true;
                CreatUI.getInstance().creatObj("sounds/bb_hit", transform.parent.parent);
                CreatUI.getInstance().creatObj("rzItem/m_deathObj",transform.parent).transform.localPosition = transform.localPosition;

                dropItem();
                Destroy(gameObject);
            }
            else if(ns[0] == "kuwu")
            {
                isDeath = true;
                CreatUI.getInstance().creatObj("sounds/bb_hit", transform.parent.parent);
                CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent).transform.localPosition = transform.localPosition;
                // The hitting kunai is removed along with the monster.
                coll.gameObject.GetComponent<KuwuMediator>().remove();
                dropItem();
                Destroy(gameObject);
            }
            else if(ns[0] == "jnp")
            {
                isDeath = true;
                CreatUI.getInstance().creatObj("sounds/bb_hit", transform.parent.parent);
                CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent).transform.localPosition = transform.localPosition;
                dropItem();
                Destroy(gameObject);
            }

        }

        /// <summary>
        /// Roll 0–99. Below 20 gives dropItem1. 20–26 gives dropItem2 if heroVO.isDorpHp. 27–33
        /// gives dropItem3 if isDorpMp. Any other roll, or a roll whose flag is off, drops nothing.
        /// Drops are half scale and placed 0.6 above.
        /// </summary>
        private void dropItem()
        {
            int n = Random.Range(0, 100);

            if(n < 20)
            {
                GameObject obj = CreatUI.getInstance().creatObj("rzItem/dropItem1", transform.parent);
                obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                obj.transform.localPosition =transform.localPosition + new Vector3(0,0.6f,0);
            }

            else if(n >= 20 && n < 27 && GamePorxy.getInstance().heroVO.isDorpHp)
            {
                GameObject obj = CreatUI.getInstance().creatObj("rzItem/dropItem2", transform.parent);
                obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                obj.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f, 0);
            }
            else if(n >= 27 && n < 34 && GamePorxy.getInstance().heroVO.isDorpMp)
            {
                GameObject obj = CreatUI.getInstance().creatObj("rzItem/dropItem3", transform.parent);
                obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                obj.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f, 0);
            }
        }

    }
}
