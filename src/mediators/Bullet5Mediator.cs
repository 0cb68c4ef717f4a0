/*
 * Fast projectile that moves 12 units per second along its local y axis. It deals no damage here
 * and is removed only by overlapping the camLayer mask or by touching an object whose name prefix
 * is qiang.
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
    public class Bullet5Mediator : GameBaseMediator
    {
        public LayerMask camLayer;
        private float speed = 12f;
        public bool isLeft = true;
        private GameObject dg;


        override protected void init()
        {
           
        }

        override protected void gameUpdate()
        {
            transform.Translate(0, speed * Time.deltaTime, 0);

            outCam();
        }

       
        void outCam()
        {
            if (Physics2D.OverlapCircle(transform.position, 0.1f, camLayer))
            {
                DestroyObject.Destroy(gameObject);
            }
        }

        void OnCollisionStay2D(Collision2D coll)
        {
           
            // Only the first underscore-separated part is compared, so "qiang_1" and "qiang" both
            // match.
            string[] strArr = coll.gameObject.name.Split('_');
            
            if (strArr[0] == "qiang")
            {
                DestroyObject.Destroy(gameObject);
            }
        }
    }
}
