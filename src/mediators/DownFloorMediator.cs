/*
 * Makes a platform that falls once the player touches it from the qualifying side. The first such
 * contact starts a 1.5 second timer; when it runs out the body gets gravity scale 3, and it is
 * destroyed 4 seconds after that.
 */
using Assets.scripts.ievent;
using Assets.scripts.global;
using UnityEngine;
using Assets.scripts.model;
using System;
using Assets.scripts.vo;

namespace Assets.scripts.mediators
{
    public class DownFloorMediator : GameBaseMediator
    {
        public bool isDown = false;
        protected override void init()
        {
        }
        protected override void gameUpdate()
        {
        }
        protected void OnCollisionEnter2D(Collision2D coll)
        {
            if (isDown)
            {
                return;
            }
            // Only the player counts, and only when the first contact's normal has a negative y.
            // isDown makes the fall start just once.
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject && coll.contacts[0].normal.y < 0)
            {
                isDown = true;
                invoke(downHandler, 1.5f);
            }
        }

        private void downHandler(object obj)
        {
            GetComponent<Rigidbody2D>().gravityScale = 3;
            GetComponent<Rigidbody2D>().constraints = ~RigidbodyConstraints2D.FreezePositionX;
            GetComponent<Rigidbody2D>().constraints = ~RigidbodyConstraints2D.FreezePositionY;
            invoke(remove, 4);
        }
        private void remove(object obj)
        {
            Destroy(gameObject);
        }
    }
}
