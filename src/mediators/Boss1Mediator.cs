/*
 * Controls a boss that runs to one end of its path, stops, turns and fires a single shot, then
 * waits for another handler to start the next run. It builds on ObjBaseMediator, using its shared
 * move flags, state and animation fields. gameUpdate checks death and control each frame before
 * state, falling and running are applied, and it only reapplies the animation when the state
 * changes. The jump handlers set the direction and isRun for the next leg. Collisions with named
 * weapons deal damage to the boss. On death, control is taken from the player and a talk event is
 * dispatched.
 */
using Assets.scripts.control;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.utils;
using Assets.scripts.vo;
using Spine.Unity;
using UnityEngine;
using static Assets.scripts.model.HeroVO;

namespace Assets.scripts.mediators
{
    public class Boss1Mediator : ObjBaseMediator
    {

        /// <summary>
        /// startX and endX are the x limits of the left and right runs. isLeft picks the direction
        /// of the current run, and isRun is true only while a run is in progress.
        /// </summary>
        public float startX;
        public float endX;
        public bool isLeft;
        public bool isRun;

        /// <summary>
        /// The last "dg" object that hit the boss. It keeps one continuous contact from counting
        /// more than once.
        /// </summary>
        private GameObject dg;

        /// <summary>
        /// Records the starting y as downY and starts with hp 1 and a speed of 3.5.
        /// </summary>
        protected override void init()
        {
            downY = transform.localPosition.y;

            animation = GetComponent<SkeletonAnimation>();
            isBoss = true;
            hp = 1;
            nowSpeed = 3.5f;
        }

        public void OnDestroy()
        {
   
        }

        /// <summary>
        /// Freezes the player in place: input is disabled and both move flags are cleared. It then
        /// dispatches TALK_START with argument 3.
        /// </summary>
        protected override void DeathHandler()
        {
            GamePorxy.getInstance().myPlyer.GetComponent<HeroControl>().isCtr = false;
            GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isLeftMove = false;
            GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isRightMove = false;
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.TALK_START,3);

        }


        /// <summary>
        /// fourPoint runs before the notCtr check, so it still runs while the boss is not
        /// controllable. The animation is set only when currentState differs from previousState,
        /// which avoids restarting it every frame.
        /// </summary>
        protected override void gameUpdate()
        {
            if (isDeath) return;
            fourPoint();
            if (notCtr)
            {
                return;
            }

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
        /// While hurt or dead, both move flags are cleared so the boss stops instead of sliding.
        /// </summary>
        private void run()
        {
            if (!isRun) return;

            if(isDeath || isHurt)
            {
                isLeftMove = false;
                isRightMove = false;
                return;
            }
            
            if (isLeft)
            {
                // Keeps moving left until x reaches startX. It then stops, clears isRun so this
                // branch fires only once per run, faces right, and schedules the shot at 1.0 s and
                // the idle pose at 1.1 s.
                if (transform.localPosition.x > startX)
                {
                    isLeftMove = true;
                }
                else
                {
                    isLeftMove = false;
                    isRun = false;
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    animation.state.SetAnimation(1, "pistolFarIdle", true);
                    invoke(fireHandler, 1f);
                    invoke(fireOverHandler, 1.10f);  

                }
            }
            else
            {
                // This branch mirrors the left one: it stops at endX, faces left (Y rotation 180)
                // and fires.
                if (transform.localPosition.x < endX)
                {
                    isRightMove = true;
                }
                else
                {
                    isRightMove = false;
                    isRun = false;
                    transform.eulerAngles = new Vector3(0, 180, 0);
                    animation.state.SetAnimation(1, "pistolFarIdle", true);
                    invoke(fireHandler, 1f);
                    invoke(fireOverHandler, 1.10f);
                }
            }
        }

        /// <summary>
        /// The bullet copies the boss's rotation and takes the opposite of isLeft, so it flies back
        /// across the path just run. Example: after a left run (isLeft true) the boss faces right,
        /// and the bullet spawns 0.85 right and 0.85 up with isLeft false.
        /// </summary>
        private void fireHandler(object obj)
        {
            animation.state.SetAnimation(1, "pistolFarShoot", true);
            CreatUI.getInstance().creatObj("sounds/bb_gun", transform.parent.parent);
            GameObject bul = CreatUI.getInstance().creatObj("rzItem/bullet1", transform.parent);
            bul.transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
            bul.transform.eulerAngles = transform.eulerAngles;
            bul.GetComponent<BulletMediator>().isLeft = !isLeft;
            if (!isLeft)
            {
                bul.transform.localPosition = new Vector3(transform.localPosition.x - 0.85f, transform.localPosition.y + 0.85f, 0);
            }
            else
            {
                bul.transform.localPosition = new Vector3(transform.localPosition.x + 0.85f, transform.localPosition.y + 0.85f, 0);
            }
        }
        /// <summary>
        /// Replaces the looping shoot animation 0.1 s after the shot, so only a brief burst of it
        /// plays.
        /// </summary>
        private void fireOverHandler(object obj)
        {
            animation.state.SetAnimation(1, "pistolFarIdle", true); 

        }

        private void bossJumpHandler(object obj)
        {
            isJump = true;
            jumpNum = 0;
        }

        /// <summary>
        /// Ends a jump and sets up the next run toward endX.
        /// </summary>
        private void bossJumpOverHandler(object obj)
        {

            isJump = false;
            isLeft = false;
            isRun = true;
        }
        private void jumpDownHandler(object obj)
        {
            isDown = true;
            isJump = true;
        }
        /// <summary>
        /// Ends a drop and sets up the next run toward startX.
        /// </summary>
        private void jumpDownOverHandler(object obj)
        {
            isDown = false;
            isJump = false;
            isLeft = true;
            isRun = true;
        }


        /// <summary>
        /// Player contact costs the player 1 hp. A "dg" hit does 1 damage and dispatches
        /// ACTION_ATTACK_BACK, but only when it is a different object from the last "dg" that hit.
        /// A "jnp" hit does 1000 damage with no such check.
        /// </summary>
        protected void OnCollisionEnter2D(Collision2D coll)
        {
            if (isDeath) return;

            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
            }
            string[] ns = coll.gameObject.name.Split('_');
            if (ns[0] == "dg")
            {
                if(dg != coll.gameObject)
                {
                    dg = coll.gameObject;
                    subHp(1);
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                }
               
            }
            else if(ns[0] == "jnp")
            {
                subHp(1000);
            }

        }

    }
}
