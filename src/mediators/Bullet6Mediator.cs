/*
 * Boss bullet that flies along its local y axis, costs the player 2 hp for every physics step of
 * contact, and destroys itself on reaching the camLayer boundary, on touching a "jnp" object, or
 * when QZ_DEATH is dispatched.
 */
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.lite;
using Assets.scripts.model;
using System;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class Bullet6Mediator:GameBaseMediator
    {
        public LayerMask camLayer;
        GameObject dg;
        private float speed = 6;
        public bool isLeft = true;
        protected override void init()
        {
            // Paired with the removal in OnDestroy, so the dispatcher never calls back into a
            // destroyed bullet.
            Dispatcher.getInstance().addEventListener(GlobalEvent.QZ_DEATH, qzBossDeath);
        }

        //表示机械boss死亡了
        public void qzBossDeath(GEvent evt)
        {
            Destroy(this.gameObject);
        }

        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.QZ_DEATH, qzBossDeath);
        }

        protected override void gameUpdate()
        {
            this.transform.Translate(0, speed * Time.deltaTime, 0);
            outCam();
        }

        //离开摄像机销毁回收
        private void outCam()
        {
            if (Physics2D.OverlapCircle(transform.position, 0.1f, camLayer))
            {
                Destroy(this.gameObject);
            }
        }

        protected void OnCollisionStay2D(Collision2D coll)
        {
            // No Destroy follows, so a bullet resting on the player keeps taking 2 hp each step.
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(2);
            }

            // Split returns the whole name as element 0 when there is no underscore, so a name of
            // just "jnp" matches too.
            string[] objNameArr = coll.gameObject.name.Split('_');
            if (objNameArr[0] == "jnp")
            {
                Destroy(this.gameObject);
            }
        }
    }
}
