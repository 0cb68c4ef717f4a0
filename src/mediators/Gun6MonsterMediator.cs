/*
 * A stationary gun enemy that faces the player and, while inside the camera bounds, fires one
 * projectile from the rzItem/bullet7 prefab per cycle. init sets one hit point and starts doRun, a
 * self-queuing 0.1 tick that counts doNum down to a reload at 9 and a shot at 1. gameUpdate keeps
 * isLeft and isJieBei current, and doRun and creatDaodan read them. The collision rules for the
 * player, dg and jnp match the other gun monsters in this group.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Assets.scripts.model;
using Assets.scripts.@global;
using Assets.scripts.ievent;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// 枪怪
    /// </summary>
    public class Gun6MonsterMediator : ObjBaseMediator
    {
        
        /// <summary>
        /// 是否左移动
        /// </summary>
        public bool isLeft = true;

        /// <summary>
        /// 是否在镜头范围内
        /// </summary>
        private bool isJieBei;

        private GameObject dg;

        protected override void init()
        {
            downY = transform.localPosition.y;
            animation = GetComponent<SkeletonAnimation>();
            animation.state.SetAnimation(1, "gunIdle", true);
            combatState = CombatStates.gun;
            hp = 1;
            nowSpeed = 0.5f;

            invoke(doRun, 0.1f);
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// The first cycle runs 23 ticks. Every reset sets 40, so later cycles run 40 ticks: 31
        /// ticks to the reload, 39 to the shot, about 4 s per cycle.
        /// </summary>
        private int doNum = 23;

        private void doRun(object obj)
        {
            if (isDeath)
            {
                return;
            }
            // Off screen the countdown is held, not reset.
            if (isJieBei == false)
            {
                // Keeps polling so the cycle resumes as soon as the monster is visible again.
                invoke(doRun, 0.1f);
                return;
            }
            doNum--;
            if (doNum == 9)
            {
                animation.state.SetAnimation(1, "gunReload1", false);
            }
            if (doNum == 1)
            {
                animation.state.SetAnimation(1, "gunShoot", true);
                // Fires once, on the single tick where doNum reaches 1.
                creatDaodan();
            }
            if (doNum == 0)
            {
                doNum = 40;
                animation.state.SetAnimation(1, "gunIdle", true);
            }
            invoke(doRun, 0.1f);
        }

        /// <summary>
        /// Plays a sound under the grandparent, then spawns the projectile beside the monster.
        /// Left-facing spawns at (-0.7, 0.65) with z 90°, and right-facing at (+0.7, 0.65) with z
        /// 270°, so the projectile's rotation encodes its direction.
        /// </summary>
        private void creatDaodan()
        {
            CreatUI.getInstance().creatObj("sounds/bb_jg", transform.parent.parent);

            GameObject daodan = CreatUI.getInstance().creatObj("rzItem/bullet7", this.transform.parent);
            if(isLeft)
            {
                daodan.transform.localPosition = transform.localPosition + new Vector3(-0.7f, 0.65f, 0);
                daodan.transform.eulerAngles = new Vector3(0, 0, 90);
            }else
            {
                daodan.transform.localPosition = transform.localPosition + new Vector3(0.7f, 0.65f, 0);
                daodan.transform.eulerAngles = new Vector3(0, 0, 270);
            }
        }



        protected override void gameUpdate()
        {
            if (isDeath)
            {
                return;
            }
            // The base state update and falling are not called here, so currentState changes only
            // through base-class code.
            if (currentState != previousState)
            {
                SetAnimation();
            }
            previousState = currentState;

            // Facing is rechecked every frame. With no player present the monster defaults to
            // facing left.
            if (GamePorxy.getInstance().myPlyer != null && transform.position.x < GamePorxy.getInstance().myPlyer.transform.position.x)
            {
                isLeft = false;
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                isLeft = true;
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            jieBeiHandler();
        }

        private void jieBeiHandler()
        {
            // The bounds are strict, so a position exactly on a camera edge clears isJieBei.
            if (transform.position.x > GamePorxy.getInstance().leftX && transform.position.x < GamePorxy.getInstance().rightX && transform.position.y > GamePorxy.getInstance().downY && transform.position.y < GamePorxy.getInstance().upY)
            {
                isJieBei = true;
            }
            else
            {
                isJieBei = false;
            }
        }

        protected void OnCollisionEnter2D(Collision2D coll)
        {
            if (isDeath)
            {
                return;
            }

            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
            }
            String[] strs = coll.gameObject.name.Split('_');
            if (strs[0] == "dg")
            {
                // A dg object deals damage only when it differs from the last dg object that hit.
                if (dg != coll.gameObject)
                {
                    this.dg = coll.gameObject;
                    this.isLeftMove = false;
                    this.isRightMove = false;
                    this.subHp(1);
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                }
            }
            else if (strs[0] == "jnp")
            {
                this.isLeftMove = false;
                this.isRightMove = false;
                // A jnp hit takes 1000 hp, well beyond the single hit point.
                this.subHp(1000);
            }
        }
    }
}
