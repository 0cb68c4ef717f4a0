/*
 * Drives a boss that opens with an entrance, then uses aimed shots, a straight shot and a
 * vanish-and-reappear move. init records startPos and the Animator and starts the entrance; isShow
 * keeps gameUpdate idle until showOver clears it. doAttack draws 0 to 3 each time, and 0 calls
 * changePosStart, after which gameUpdate hands each frame to the overridden changePos. changePos
 * fades the sprite out, drops a boss8_skill1 object at the player's x and parks the boss far away
 * with gravity off. showBossHandler later places it at startX or endX so changePos can fade it
 * back in and clear isChange.
 */
using System;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.vo;
using Assets.scripts.global;
using Assets.scripts.mediators;

namespace Assets.scripts.mediators
{
    public class FBoss8Mediator : FrameObjBaseMediator
    {
        /// <summary>
        /// True only during the entrance animation; gameUpdate does nothing while it is set.
        /// </summary>
        private bool isShow;

        /// <summary>
        /// Overrides init, so startPos and animator are filled here before the entrance starts.
        /// </summary>
        protected override void init()
        {
            startPos = transform.localPosition;
            animator = GetComponent<Animator>();

            showBoss();
        }

        public void OnDestroy()
        {
        }

        private void showOver(object obj)
        {
            isShow = false;
        }

        protected override void doAttack(object obj = null)
        {
            if (isDeath)
            {
                return;
            }

            if (GamePorxy.getInstance().myPlyer.transform.position.x < transform.position.x)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }

            // Range(0, 4) yields 0 to 3; 0 starts a reposition with no attack animation.
            int index = UnityEngine.Random.Range(0, 4);

            if (index == 0)
            {
                changePosStart();
                return;
            }

            playAnimator("attack" + index, 1f);

            switch (index)
            {
                case 1:
                    invoke(skill1, 1f);
                    break;
                case 2:
                    invoke(skill2, 0.65f);
                    break;
                case 3:
                    invoke(skill3, 1f);
                    break;
            }
        }

        protected void skill1(object obj = null)
        {
            if (isDeath)
            {
                return;
            }

            // Aim angle in radians from a point 1.8 above the boss's origin to the player. Equal x
            // gives an infinite ratio, so about plus or minus 90 degrees, or NaN when y also
            // matches.
            float dest = Mathf.Atan((GamePorxy.getInstance().myPlyer.transform.position.y - (transform.position.y+1.8f)) / (GamePorxy.getInstance().myPlyer.transform.position.x - transform.position.x));

            float angle = 0;
            // Atan drops the quadrant, so for a player on the left the sign is flipped and
            // creatBullet's 180 y rotation mirrors the shot. Example: player 3 left and 3 below
            // the aim point gives atan(1), about 0.785, so angle about -45, which after mirroring
            // points down and left.
            if (GamePorxy.getInstance().myPlyer.transform.position.x >= transform.position.x)
            {
                // Converts to degrees with 180 / 3.14, about 57.32 per radian.
                angle = dest * 180 / 3.14f;
            }
            else
            {
                angle = -dest * 180 / 3.14f;
            }

            CreatUI.getInstance().creatObj("sounds/bb_kuwu", transform.parent.parent);
            creatBullet(new Vector3(0, 0, angle));
        }

        protected void skill2(object obj = null)
        {
            if (isDeath)
            {
                return;
            }
            CreatUI.getInstance().creatObj("sounds/bb_kuwu", transform.parent.parent);
            // The bullet12 object is driven by Bullet11Mediator through isLeft and goes straight
            // out from the facing side, 2 units ahead and 0.63 up.
            GameObject p = CreatUI.getInstance().creatObj("rzItem/bullet12", transform.parent);
            p.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            p.transform.eulerAngles = transform.eulerAngles;
            if (transform.eulerAngles.y == 180)
            {
                p.GetComponent<Bullet11Mediator>().isLeft = true;
                p.transform.localPosition = new Vector3(transform.localPosition.x -2, transform.localPosition.y + 0.63f, 0);
            }
            else
            {
                p.GetComponent<Bullet11Mediator>().isLeft = false;
                p.transform.localPosition = new Vector3(transform.localPosition.x + 2, transform.localPosition.y+ 0.63f, 0);
            }
        }

        protected void skill3(object obj = null)
        {
            if (isDeath)
            {
                return;
            }

            float dest = Mathf.Atan((GamePorxy.getInstance().myPlyer.transform.position.y - (transform.position.y + 1.8f)) / (GamePorxy.getInstance().myPlyer.transform.position.x - transform.position.x));

            float angle = 0;
            if (GamePorxy.getInstance().myPlyer.transform.position.x >= transform.position.x)
            {
                angle = dest * 180 / 3.14f;
            }
            else
            {
                angle = -dest * 180 / 3.14f;
            }

            CreatUI.getInstance().creatObj("sounds/bb_kuwu", transform.parent.parent);
            // Three-way spread: the aimed shot plus two shots 10 degrees to either side.
            creatBullet(new Vector3(0, 0, angle));
            creatBullet(new Vector3(0, 0, angle+10));
            creatBullet(new Vector3(0, 0, angle-10));
        }

        public void creatBullet(Vector3 angle)
        {
            if (isDeath)
            {
                return;
            }
            GameObject bullet1 = CreatUI.getInstance().creatObj("rzItem/bullet11", transform.parent);
            bullet1.transform.localScale = new Vector3(1, 1, 1);
            // The side is decided again from world x, so a boss exactly level with the player
            // counts as facing left.
            bool isLeft = false;
            if (transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
            {
                isLeft = true;
            }

            bullet1.GetComponent<Bullet11Mediator>().isLeft = isLeft;
            if (isLeft)
            {
                bullet1.transform.eulerAngles = (new Vector3(0, 180, 0))+ angle;
                // The spawn point is 0.85 ahead and 2.0 above the boss's local position.
                bullet1.transform.localPosition = new Vector3(transform.localPosition.x - 0.85f, transform.localPosition.y + 2.0f, 0);
            }
            else
            {
                bullet1.transform.eulerAngles = angle;
                bullet1.transform.localPosition = new Vector3(transform.localPosition.x + 0.85f, transform.localPosition.y + 2.0f, 0);
            }
        }

        protected override void changePos()
        {
            // Gravity 0 marks the boss as parked and waiting for showBossHandler. Without this
            // guard the alpha would still be at or below 0, and every frame would spawn another
            // skill object and schedule another reappearance.
            if (GetComponent<Rigidbody2D>().gravityScale == 0)
            {
                return;
            }
            if (isVisible)
            {
                // Alpha drops by deltaTime each frame, so a full fade from 1 takes about one
                // second.
                GetComponent<SpriteRenderer>().color -= new Color(0f, 0f, 0f, 1f*Time.deltaTime);
                if (GetComponent<SpriteRenderer>().color.a <= 0)
                {
                    GameObject bullet1 = CreatUI.getInstance().creatObj("m/boss8/boss8_skill1", transform.parent);
                    bullet1.transform.localScale = new Vector3(1, 1, 1);
                    bullet1.transform.localPosition = new Vector3(GamePorxy.getInstance().myPlyer.transform.localPosition.x, -0.25f, 0);
                    GetComponent<Rigidbody2D>().gravityScale = 0;
                    // Moves the boss far along x and keeps its y, so it reappears at the same
                    // height.
                    transform.localPosition = new Vector3(-5000, transform.localPosition.y, 0);
                    invoke(showBossHandler, 1.5f);
                }
            }
            else
            {
                GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, 1f * Time.deltaTime);
                if (GetComponent<SpriteRenderer>().color.a >= 1)
                {
                    isChange = false;
                }
            }
        }

        private void showBossHandler(object obj)
        {
            // Range(0, 2) gives 0 or 1: half the time the boss returns at startX facing right,
            // otherwise at endX facing left.
            int index = UnityEngine.Random.Range(0, 2);
            if (index == 0)
            {
                transform.localPosition = new Vector3(startX, transform.localPosition.y, 0);
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                transform.localPosition = new Vector3(endX, transform.localPosition.y, 0);
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            GetComponent<Rigidbody2D>().gravityScale = 1;
            // isVisible false switches changePos to the fade-in branch, which clears isChange at
            // full alpha and hands control back to the normal update.
            isVisible = false;
            playAnimator("idle", 1f);
        }

        private void showBoss(object obj = null)
        {
            isShow = true;
            playAnimator("show", 1f);
            // isShow blocks gameUpdate for 1.5 while the show animation plays.
            invoke(showOver, 1.5f);
        }

        protected override void gameUpdate()
        {
            if (isDeath || isShow)
            {
                return;
            }

            if (GamePorxy.getInstance().myPlyer == null)
            {
                return;
            }

            if (isChange)
            {
                changePos();
                return;
            }
            vigilance();
            findMove();
            attackDistance();
        }
    }
}
