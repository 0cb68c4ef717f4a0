/*
 * A stationary gun enemy that turns to face the player and, while it is inside the camera bounds,
 * fires a fan of four bullets once per cycle. init sets one hit point and starts doRun, a timer
 * that queues itself again through invoke with a 0.1 delay and counts doNum down through reload,
 * jump and shoot points. gameUpdate refreshes the facing and the isJieBei flag each frame, and
 * doRun reads both, so bullets leave toward the side the player was last seen on. Collisions hurt
 * the player on contact and take damage from objects whose names begin with dg or jnp.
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
    public class Gun5MonsterMediator : ObjBaseMediator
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

        private GameObject dg;

        protected override void init()
        {
            downY = transform.localPosition.y;
            animation = GetComponent<SkeletonAnimation>();
            animation.state.SetAnimation(1, "gunIdle", true);
            combatState = CombatStates.gun;
            hp = 1;
            nowSpeed = 0.5f;

            // Starts the countdown loop; every later tick is queued by doRun itself.
            invoke(doRun, 0.1f);
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Ticks left in the firing cycle. Each visible tick takes one off: from 23 the reload
        /// plays at 9 (the 14th tick), the jump flags are set at 3, bullets fire at 1, and 0 resets
        /// to 23. A full cycle is 23 ticks, about 2.3 s at 0.1 per tick.
        /// </summary>
        private int doNum = 23;

        private void doRun(object obj)
        {
            // After death the loop ends for good because no further tick is queued.
            if (isDeath)
            {
                return;
            }
            // Off screen the loop keeps ticking but doNum does not change, so the cycle pauses and
            // picks up where it stopped.
            if (isJieBei == false)
            {
                invoke(doRun, 0.1f);
                return;
            }
            doNum--;
            if (doNum == 9)
            {
                animation.state.SetAnimation(1, "gunReload1", false);
            }
            if (doNum == 3)
            {
                // Sets the base-class jump fields two ticks before the shot.
                isJump = true;
                jumpNum = 1;
            }
            if (doNum == 1)
            {
                CreatUI.getInstance().creatObj("sounds/bb_gun", transform.parent.parent);

                animation.state.SetAnimation(1, "gunShoot", true);
                creatBullet(new Vector3(0, 0, 15));
                creatBullet(new Vector3(0, 0, -15));
                creatBullet(new Vector3(0, 0, 45));
                creatBullet(new Vector3(0, 0, -45));
            }
            // The shoot animation loops from tick 1 until this reset puts the idle animation back
            // one tick later.
            if (doNum == 0)
            {
                doNum = 23;
                animation.state.SetAnimation(1, "gunIdle", true);
            }
            invoke(doRun, 0.1f);
        }

        /// <summary>
        /// Spawns one bullet under the same parent as this monster. angle is added to the monster's
        /// own rotation, so the ±15 and ±45 z offsets spread the fan around the current facing.
        /// </summary>
        public void creatBullet(Vector3 angle)
        {
            GameObject bullet2 = CreatUI.getInstance().creatObj("rzItem/bullet1", transform.parent);
            bullet2.transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
            bullet2.transform.eulerAngles = transform.eulerAngles + angle;
            // The bullet receives the facing flag at spawn time and does not follow later turns.
            bullet2.GetComponent<BulletMediator>().isLeft = this.isLeft;
            if (isLeft)
            {
                // The muzzle sits 0.85 ahead on the facing side and 0.85 above the monster's local
                // position.
                bullet2.transform.localPosition = new Vector3(transform.localPosition.x - 0.85f, transform.localPosition.y + 0.85f, 0);
            }
            else
            {
                bullet2.transform.localPosition = new Vector3(transform.localPosition.x + 0.85f, transform.localPosition.y + 0.85f, 0);
            }
        }



        protected override void gameUpdate()
        {
            if (isDeath)
            {
                return;
            }
            // This class also runs the base state update and falling, which the other gun monsters
            // skip.
            setCurrentState();
            falling();
            if (currentState != previousState)
            {
                SetAnimation();
            }
            previousState = currentState;

            // The monster faces right only when the player exists and is strictly to its right. If
            // there is no player, or the x positions are equal, it faces left with a 180° y
            // rotation.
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
            // Visibility is checked after movement, so doRun sees the bounds test from the latest
            // frame.
            jieBeiHandler();
        }

        private void jieBeiHandler()
        {
            // The world position must lie strictly inside all four GamePorxy bounds. A monster
            // exactly on an edge counts as outside.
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

            // Contact damage reaches the player on every new contact, whatever else the collider
            // is.
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
            }
            // Only the text before the first underscore is compared. A name with no underscore is
            // compared whole.
            String[] strs = coll.gameObject.name.Split('_');
            if (strs[0] == "dg")
            {
                // Remembering the last dg object stops one swing from hitting twice across
                // repeated contacts. A different dg object, or the same one after another dg
                // object has hit, deals damage again.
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
                // A jnp hit removes 1000 hp, far more than the 1 set in init.
                this.isLeftMove = false;
                this.isRightMove = false;
                this.subHp(1000);
            }
        }
    }
}
