/*
 * Slow projectile that moves 2 units per second along its local x axis and is removed when it
 * overlaps camLayer or on certain named contacts. A player contact costs 1 hp with no isRoll or
 * isCF check. A dg contact dispatches ACTION_ATTACK_BACK without needing the hero's isFantan flag.
 */
using System;
using UnityEngine;
using Assets.scripts.control;
using Assets.scripts.model;
using Assets.scripts.util;
using Assets.scripts.@events;
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.status;
using Assets.scripts.vo;
using Assets.scripts.userdata;

namespace Assets.scripts.mediators
{
    public class Bullet2Mediator : GameBaseMediator
    {
        public LayerMask camLayer;
        public float speed = 2f;
        public bool isLeft = true;
        private GameObject dg;


        override protected void init()
        {
           
        }

        override protected void gameUpdate()
        {
            transform.Translate(speed * Time.deltaTime, 0, 0);

            outCam();
        }

       
        /// <summary>
        /// Tests a radius of 0.1 around the bullet's centre against the camLayer mask.
        /// </summary>
        void outCam()
        {
            if (Physics2D.OverlapCircle(transform.position, 0.1f, camLayer))
            {
                DestroyObject.Destroy(gameObject);
            }
        }

        void OnCollisionStay2D(Collision2D coll)
        {

            if (GamePorxy.getInstance().myPlyer != null)
            {
                if (coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
                {
                    GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
                    DestroyObject.Destroy(gameObject);
                }
            }

            string[] strArr = coll.gameObject.name.Split('_');
            if (strArr[0] == "dg")
            {
                // Only a dg object other than the one held in dg triggers the attack-back event
                // and removes the bullet.
                if (dg != coll.gameObject)
                {
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                    DestroyObject.Destroy(gameObject);
                }
            }
            if (strArr[0] == "qiang")
            {
                 DestroyObject.Destroy(gameObject);
            }
            if (strArr[0] == "jnp")
            {
                DestroyObject.Destroy(gameObject);
            }
        }
    }
}
