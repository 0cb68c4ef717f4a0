/*
 * A running enemy with three hit points that patrols between startX and endX in local x at 2 units
 * per second. run chooses the direction flags from the bounds after setCurrentState has moved by
 * the previous frame's flags, so turns take effect one frame late. Being hurt or losing control
 * halts the patrol until ctrBackHandler puts back the run state. Unlike the walking enemy, contact
 * always damages the player, and the monster takes damage only from dg and jnp objects.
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
    /// 跑动敌人
    /// </summary>
    public class RunMonsterMediator : ObjBaseMediator
    {
        public float startX;
        public float endX;
        public bool isLeft = true;

        private GameObject dg;

        protected override void init()
        {
            downY = transform.localPosition.y;
            animation = GetComponent<SkeletonAnimation>();
            hp = 3;
            nowSpeed = 2.0f;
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
            // Called before the control check, so it runs even while notCtr holds the monster.
            fourPoint();

            if (notCtr)
            {
                return;
            }
            // Move first, then fall, then choose the next direction. Changing this order changes
            // when turns happen.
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
        /// Puts back the running state and the looping run animation on track 0, and clears both
        /// lockouts so the patrol resumes next frame.
        /// </summary>
        protected override void ctrBackHandler(object obj)
        {
            currentState = PlayerStates.running;
            animation.state.SetAnimation(0, "run", true);
            notCtr = false;
            isHurt = false;
        }

        private void run()
        {
            if(isDeath || isHurt)
            {
                // Both flags are cleared so no stale direction carries over once the hurt state
                // ends.
                isLeftMove = false;
                isRightMove = false;
                return;
            }
            if (isLeft)
            {
                // Reaching or passing startX flips isLeft, and the next call starts the rightward
                // leg toward endX.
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
                transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);
                // The step is in world space, and about 2 units per second at this speed.
                transform.position += new Vector3(nowSpeed * Time.deltaTime, 0, 0);
                currentState = PlayerStates.running;
            }
            else if (isLeftMove)
            {
                transform.eulerAngles = new Vector3(0, 180, transform.eulerAngles.z);
                transform.position -= new Vector3(nowSpeed * Time.deltaTime, 0, 0);
                currentState = PlayerStates.running;
            }
            else
            {
                // Idle is reported only when neither flag is set, such as on the frame of a turn.
                currentState = PlayerStates.idle;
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
                // Any contact with the player costs the player one hit point, whatever the player
                // is doing.
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
            }
            String[] strs = coll.gameObject.name.Split('_');
            if(strs[0] == "dg")
            {
                // Ignores repeat hits from the same dg object until a different dg object hits.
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
                // A jnp hit takes 1000, far beyond the three hit points.
                this.subHp(1000);
            }
        }
    }
}
