/*
 * Handles an enemy projectile from its collisions and one overlap test; gameUpdate only checks
 * whether it overlaps the camLayer mask. OnCollisionStay2D picks a reaction from the hit object's
 * name prefix: it damages the player or an "m" object, spawns effects, or, with the hero's
 * isFantan flag on, answers a "dg" contact by dispatching ACTION_ATTACK_BACK. Game state is read
 * through GamePorxy.getInstance().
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
    public class Bullet10Mediator : GameBaseMediator
    {
        /// <summary>
        /// Any collider on these layers within 0.2 of the bullet's centre removes it in outCam.
        /// </summary>
        public LayerMask camLayer;
        private float speed = 7f;
        /// <summary>
        /// isKanCD and dg together stop a second fantan reaction: both are set on the first dg
        /// contact, and later contacts with that same dg object are ignored.
        /// </summary>
        private bool isKanCD;
        public bool isLeft = true;
        private GameObject dg;


        override protected void init()
        {
           
        }

        override protected void gameUpdate()
        {
            outCam();
        }

       
        void outCam()
        {
            // OverlapCircle returns a collider or null, and the if treats null as false, so any
            // overlap with camLayer destroys the bullet.
            if (Physics2D.OverlapCircle(transform.position, 0.2f, camLayer))
            {
                DestroyObject.Destroy(gameObject);
            }
        }

        void isKanCDBack(object obj)
        {
            isKanCD = false;
        }
        
        /// <summary>
        /// Unity calls this on every physics step while a contact lasts, so a branch that does not
        /// destroy the bullet can run again on the next step. The player hit is skipped while the
        /// PlayerMediator reports isRoll or isCF.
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
                        DestroyObject.Destroy(gameObject);
                    }
                }
            }

            // Only the part before the first underscore picks the branch: "m_3" gives "m", and a
            // name with no underscore is taken whole.
            string[] strArr = coll.gameObject.name.Split('_');
            if (strArr[0] == "dg")
            {
                if (GamePorxy.getInstance().heroVO.isFantan)
                {
                    // With fantan on, only the first contact with a given dg object reflects the
                    // shot. Further steps against that same object are skipped by isKanCD and dg.
                    if(!isKanCD && dg != coll.gameObject)
                    {
                        isKanCD = true;
                        dg = coll.gameObject;

                        speed = 12f;

                        GameObject dead = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                        dead.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        dead.transform.position = transform.position;
                        // The hit sound is created under the grandparent, outside
                        // transform.parent.
                        CreatUI.getInstance().creatObj("sounds/bb_hit", transform.parent.parent);

                        Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                        DestroyObject.Destroy(gameObject);
                    }
                    
                }
            }
            if (strArr[0] == "floor")
            {
                GameObject dead = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                dead.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                dead.transform.position = transform.position;
                DestroyObject.Destroy(gameObject);

            }
            if (strArr[0] == "qiang")
            {
                DestroyObject.Destroy(gameObject);
            }
            if (strArr[0] == "m")
            {
                // Objects whose name prefix is m must carry an ObjBaseMediator; each bullet takes
                // 2 hp from them.
                coll.gameObject.GetComponent<ObjBaseMediator>().subHp(2);
                DestroyObject.Destroy(gameObject);
            }
            // && short-circuits, so strArr[1] is read only for am-prefixed names. Such names need
            // a second segment, such as am_boss.
            if (strArr[0] == "am" && strArr[1] == "boss")
            {
                GameObject hitObj = CreatUI.getInstance().creatObj("rzItem/hitObj", transform.parent);
                hitObj.transform.position = transform.position;
                DestroyObject.Destroy(gameObject);
            }
            if (strArr[0] == "jnp")
            {
                DestroyObject.Destroy(gameObject);
            }
        }
    }
}
