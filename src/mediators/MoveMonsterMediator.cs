/*
 * A walking enemy with three hit points that patrols between startX and endX in local x at 0.5
 * units per second. Each frame run picks a direction flag from the bounds, and on the next frame
 * setCurrentState moves by those flags, so a turn takes effect one frame late. Being hurt or
 * losing control stops the patrol until ctrBackHandler restores it. Contact damages the player,
 * unless the player's isCF flag is set, in which case the monster takes the hit, with a short
 * cooldown.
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
    /// 走动敌人
    /// </summary>
    public class MoveMonsterMediator : ObjBaseMediator
    {
        public float startX;
        public float endX;
        /// <summary>
        /// 是否左移动
        /// </summary>
        public bool isLeft = true;

        private GameObject dg;

        /// <summary>
        /// 是否被突然砍击中
        /// </summary>
        private bool isCFHurt;

        protected override void init()
        {
            downY = transform.localPosition.y;
            animation = GetComponent<SkeletonAnimation>();
            hp = 3;
            nowSpeed = 0.5f;
        }

        public void OnDestroy()
        {
        }

        protected override void gameUpdate()
        {
            if(isDeath)
            {
                return;
            }
            // Runs before the notCtr check, so it still runs while the monster is out of control.
            fourPoint();

            if (notCtr)
            {
                return;
            }
            // Order matters: movement uses the flags run set on the previous frame, then falling
            // runs, then run picks the next flags.
            setCurrentState();
            falling();
            run();
            if (currentState != previousState)
            {
                SetAnimation();
            }
            previousState = currentState;
        }

        /// <summary>
        /// Restores the walk state and animation on track 0 and clears both lockout flags, so the
        /// next gameUpdate resumes the patrol.
        /// </summary>
        protected override void ctrBackHandler(object obj)
        {
            currentState = PlayerStates.walking;
            animation.state.SetAnimation(0, "walk", true);
            notCtr = false;
            isHurt = false;
        }

        private void run()
        {
            // Clearing both flags makes setCurrentState report idle once the hurt state ends.
            if(isDeath || isHurt)
            {
                isLeftMove = false;
                isRightMove = false;
                return;
            }
            if (isLeft)
            {
                // At or past startX the monster turns. Only one of the two move flags is true at a
                // time, because each turn clears the flag of the side being left.
                if (transform.localPosition.x > startX)
                {
                    isLeftMove = true;
                }
                else
                {
                    isLeftMove = false;
                    isLeft = false;
                }
            }
            else
            {
                if (transform.localPosition.x < endX)
                {
                    isRightMove = true;
                }
                else
                {
                    isRightMove = false;
                    isLeft = true;
                }
            }
        }

        protected override void setCurrentState()
        {
            if (isDeath || isHurt)
            {
                return;
            }
            if (isRightMove)
            {
                // Keeps the z tilt and sets only the y rotation for facing.
                transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);
                // Moves in world space while run checks the bounds in local space.
                transform.position += new Vector3(nowSpeed * Time.deltaTime, 0, 0);
                currentState = PlayerStates.walking;
            }
            else if (isLeftMove)
            {
                transform.eulerAngles = new Vector3(0, 180, transform.eulerAngles.z);
                transform.position -= new Vector3(nowSpeed * Time.deltaTime, 0, 0);
                currentState = PlayerStates.walking;
            }
            else
            {
                currentState = PlayerStates.idle;
            }
        }

        private void backCHHurt(object obj)
        {
            this.isCFHurt = false;
        }

        protected void OnCollisionEnter2D(Collision2D coll)
        {
            if (isDeath)
            {
                return;
            }

            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                if (GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isCF)
                {
                    // A second contact within 0.05 of the first is ignored.
                    if (this.isCFHurt == false)
                    {
                        this.subHp(1);
                        this.isCFHurt = true;
                        invoke(backCHHurt, 0.05f);
                    } 
                }
                else
                {
                    // Without isCF the player always takes one damage on contact.
                    GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
                }
            }
            String[] strs = coll.gameObject.name.Split('_');
            if(strs[0] == "dg")
            {
                // The same dg object cannot hit twice in a row.
                if(dg != coll.gameObject)
                {
                    this.dg = coll.gameObject;
                    this.isLeftMove = false;
                    this.isRightMove = false;
                    this.subHp(1);
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                }
            }else if(strs[0] == "jnp")
            {
                this.isLeftMove = false;
                this.isRightMove = false;
                // 1000 damage is far above the three hit points.
                this.subHp(1000);
            }
        }
    }
}
