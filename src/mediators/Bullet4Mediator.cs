/*
 * Projectile that moves 2.5 units per second along its local x axis. It is removed only by
 * overlapping camLayer or by touching a jnp object. Player contact costs 1 hp but does not remove
 * the bullet.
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
    public class Bullet4Mediator : GameBaseMediator
    {
        public LayerMask camLayer;
        private float speed = 2.5f;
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

       
        void outCam()
        {
            if (Physics2D.OverlapCircle(transform.position, 0.1f, camLayer))
            {
                DestroyObject.Destroy(gameObject);
            }
        }

        /// <summary>
        /// The bullet stays after hitting the player, and this runs on every physics step of the
        /// contact, so subHp(1) is called again on each step while they touch.
        /// </summary>
        void OnCollisionStay2D(Collision2D coll)
        {

            if (GamePorxy.getInstance().myPlyer != null)
            {
                if (coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
                {
                    GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
                }
            }

            string[] strArr = coll.gameObject.name.Split('_');
            if (strArr[0] == "jnp")
            {
                DestroyObject.Destroy(gameObject);
            }
        }
    }
}
