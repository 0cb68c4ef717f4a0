/*
 * Homing projectile. After a 0.5 delay through invoke, it turns toward the player each frame while
 * always advancing along its local y axis at speed. Tracking ends for good once the player is
 * missing, hurt or dead; the bullet then keeps its last heading and is queued for removal 5
 * seconds later. Player and dg contacts leave an m_deathObj effect where the bullet was.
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
    public class Bullet3Mediator : GameBaseMediator
    {
        public LayerMask camLayer;
        public float speed = 4f;
        public bool isLeft = true;
        /// <summary>
        /// isGz is true only while tracking, and nothing here sets it back to true once it drops.
        /// </summary>
        private bool isGz;
        private GameObject dg;


        override protected void init()
        {
            invoke(gzHandler, 0.5f);
        }

        void gzHandler(object obj)
        {
            isGz = true;
            // This is checked once when tracking would begin, so a bullet aimed at an already hurt
            // or dead player never turns and is removed after 5.
            if (GamePorxy.getInstance().myPlyer == null || GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isHurt || GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isDeath)
            {
                isGz = false;
                invoke(remove, 5f);
            }
        }

        override protected void gameUpdate()
        {
            if (isGz)
            {
                // isGz goes false before remove is queued, so remove is queued only once.
                if (GamePorxy.getInstance().myPlyer == null || GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isHurt || GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isDeath)
                {
                    isGz = false;
                    invoke(remove, 5f);
                }
                else
                {
                    transform.eulerAngles = LookTargetAngle(transform,GamePorxy.getInstance().myPlyer.transform.position);
                }
            }
            // This runs whether tracking or not. The bullet's forward direction is its local y
            // axis, which the −90 in LookTargetAngle matches.
            transform.Translate(0, speed * Time.deltaTime, 0);

        }

        void remove(object obj)
        {
            DestroyObject.Destroy(gameObject);
        }


        /// <summary>
        /// Called with the bullet's own transform. atan2 of the offset to a point 0.6 above
        /// targetPos gives the heading in degrees, and −90 turns it from the x axis to the y axis.
        /// Example: an offset of (1, −0.6) gives atan2(0, 1) = 0, so z = −90 and local y points
        /// right. The returned z always equals angle or angle − 360, which is the same heading.
        /// </summary>
        private Vector3 LookTargetAngle(Transform playerTrans,Vector3 targetPos)
        {
            float v = targetPos.x - playerTrans.transform.position.x;
            float angle = Mathf.Atan2(targetPos.y - playerTrans.transform.position.y + 0.6f, v) * 180 / Mathf.PI - 90;

            float perAngle = playerTrans.eulerAngles.z;
            float currAngle = angle - perAngle;
            if (currAngle > 180)
            {
                currAngle = currAngle - 360;
            }           
            return new Vector3(0, 0, (playerTrans.eulerAngles.z + currAngle));
        }
        
        void OnCollisionStay2D(Collision2D coll)
        {

            if (GamePorxy.getInstance().myPlyer != null)
            {
                if (coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
                {
                    GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);

                    // Setting localPosition matches the bullet's place because the effect is
                    // created under the same parent.
                    GameObject deathObj = CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent);
                    deathObj.transform.localPosition = transform.localPosition;
                    DestroyObject.Destroy(gameObject);
                }
            }

            string[] strArr = coll.gameObject.name.Split('_');
            if (strArr[0] == "dg")
            {
                if (dg != coll.gameObject)
                {
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                    GameObject deathObj = CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent);
                    deathObj.transform.localPosition = transform.localPosition;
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
