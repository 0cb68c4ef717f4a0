/*
 * A pistol enemy that faces the player and, while inside the camera bounds, fires one straight
 * bullet every 23 ticks of a self-queuing 0.1 timer. init also subscribes to BOSS_DEATH, and
 * OnDestroy removes that subscription. When the boss dies, bossDeath pushes the countdown far out
 * and sets isOver, which stops all collision handling. gameUpdate keeps the facing and visibility
 * flags current for doRun to read.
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
    public class GunMonsterMediator : ObjBaseMediator
    {
        public float startX;
        public float endX;
        /// <summary>
        /// 是否左移动
        /// </summary>
        public bool isLeft = true;

        /// <summary>
        /// 是否在镜头范围内
        /// </summary>
        private bool isJieBei;
        /// <summary>
        /// 是否结束
        /// </summary>
        private bool isOver;

        /// <summary>
        /// The last dg object that dealt damage, used to ignore repeated contacts from the same
        /// one.
        /// </summary>
        private GameObject dg;

        protected override void init()
        {
            downY = transform.localPosition.y;
            animation = GetComponent<SkeletonAnimation>();
            // Unlike the other gun monsters this one uses the pistol animation set.
            animation.state.SetAnimation(1, "pistolFarIdle", true);
            combatState = CombatStates.gun;
            hp = 1;
            nowSpeed = 0.5f;
            invoke(doRun, 0.1f);

            // Must stay paired with the removal in OnDestroy, or the dispatcher would keep calling
            // bossDeath on a destroyed monster.
            Dispatcher.getInstance().addEventListener(GlobalEvent.BOSS_DEATH, bossDeath);
        }

        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.BOSS_DEATH, bossDeath);

        }

        /// <summary>
        /// Raising doNum to 10000 means the next shot needs 9999 visible ticks, roughly 1000 s, so
        /// firing effectively stops without ending the timer loop.
        /// </summary>
        private void bossDeath(GEvent evt)
        {
            doNum = 10000;
            isOver = true;
        }

        private int doNum = 23;

        private void doRun(object obj)
        {
            if (isDeath)
            {
                return;
            }
            if (isJieBei == false)
            {
                invoke(doRun, 0.1f);
                return;
            }
            // Only visible ticks count: 22 ticks from 23 reach the shot at 1, and one more resets
            // to 23 with the idle animation.
            doNum--;
            if (doNum == 1)
            {
                animation.state.SetAnimation(1, "pistolFarShoot", true);

                CreatUI.getInstance().creatObj("sounds/bb_gun", transform.parent.parent);

                GameObject bullet2 = CreatUI.getInstance().creatObj("rzItem/bullet1", this.transform.parent);
                bullet2.transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
                // The bullet copies the monster's whole rotation, with no extra angle, so it
                // points the way the monster faces.
                bullet2.transform.eulerAngles = transform.eulerAngles;
                // The facing is handed over once at spawn.
                bullet2.GetComponent<BulletMediator>().isLeft = this.isLeft;
                if (isLeft)
                {
                    // Spawns 0.85 ahead on the facing side and 0.85 up, in the shared parent's
                    // local space.
                    bullet2.transform.localPosition = new Vector3(transform.localPosition.x - 0.85f, transform.localPosition.y + 0.85f, 0);
                }
                else
                {
                    bullet2.transform.localPosition = new Vector3(transform.localPosition.x + 0.85f, transform.localPosition.y + 0.85f, 0);
                }
            }
            if (doNum == 0)
            {
                doNum = 23;
                animation.state.SetAnimation(1, "pistolFarIdle", true);
            }
            invoke(doRun, 0.1f);
        }


        protected override void gameUpdate()
        {
            if (isDeath)
            {
                return;
            }
            // Only the animation is synced here; this class does not call the base state update or
            // falling.
            if (currentState != previousState)
            {
                SetAnimation();
            }
            previousState = currentState;


            // Faces right only when the player exists and is strictly to the right, otherwise left
            // with y 180°.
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
            // Strict bounds: on an edge the monster counts as off screen and its countdown
            // freezes.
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
            // After the boss dies nothing happens on contact: the player takes no damage and this
            // monster takes none either.
            if (isOver)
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
                // Only consecutive hits from the same dg object are filtered out.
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
                // A jnp hit removes 1000 hp against the single hit point set in init.
                this.subHp(1000);
            }
        }
    }
}
