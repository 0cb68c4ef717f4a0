/*
 * Moves a projectile along its local x axis at speed units per second and removes it when it
 * overlaps the camLayer mask within 0.1. Contacts are resolved by the other object's name prefix.
 * A player hit costs 1 hp unless the player is isRoll or isCF, and leaves a half-scale mDead
 * effect. A floor contact leaves the same effect, and a qiang or jnp contact only removes the
 * bullet.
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
    public class Bullet11Mediator : GameBaseMediator
    {
        public float speed = 7f;
        public bool isLeft = true;

        public LayerMask camLayer;

        private GameObject dg;


        override protected void init()
        {

        }

        override protected void gameUpdate()
        {
            // Translate uses local space by default, so the bullet flies along its own x axis. At
            // speed 7 and 60 frames per second that is about 0.117 per frame.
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
        /// Unity calls this on every physics step during a contact. The branches are separate ifs,
        /// so for one contact the player check and every name check are all evaluated.
        /// </summary>
        void OnCollisionStay2D(Collision2D coll)
        {

            if (GamePorxy.getInstance().myPlyer != null)
            {
                if (coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
                {
                    if (!GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isRoll && !GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isCF)
                    {
                        GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);

                        GameObject dead = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                        dead.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        dead.transform.position = transform.position;

                        DestroyObject.Destroy(gameObject);
                    }
                }
            }

            // The name is split on '_' and only strArr[0] is compared, so "floor_2" and "floor"
            // behave the same.
            string[] strArr = coll.gameObject.name.Split('_');

            if (strArr[0] == "qiang")
            {
                DestroyObject.Destroy(gameObject);
            }
            if (strArr[0] == "floor")
            {
                GameObject dead = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                dead.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                dead.transform.position = transform.position;

                DestroyObject.Destroy(gameObject);
            }
            if (strArr[0] == "jnp")
            {
                DestroyObject.Destroy(gameObject);
            }
        }
    }
}
