/*
 * Drives a boss that turns to face the player and plays one of two attack animations. Attack 1
 * schedules a projectile launch through skill1. Attack 2 sets isCF and isLeftCF for a timed phase
 * that cfOver ends. The attack played is the one randomAttack picked at the end of the previous
 * doAttack, and randomAttack also sets attackFW for that coming attack. gameUpdate runs vigilance,
 * findMove, attackDistance and cf each frame while the boss is alive and a player exists.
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
    public class FBoss5Mediator : FrameObjBaseMediator
    {
        public void OnDestroy()
        {
            
        }

        protected override void doAttack(object obj = null)
        {
            if (isDeath)
            {
                return;
            }

            // Faces the player before the animation starts; a y rotation of 180 means facing left,
            // and skill1 reads that value to decide which side to spawn on.
            if (GamePorxy.getInstance().myPlyer.transform.position.x < transform.position.x)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }

            // Uses the index picked by the previous call to randomAttack, so the very first attack
            // is always attack1.
            playAnimator("attack" + index, 1f);

            switch (index)
            {
                case 1:
                    invoke(skill1, attackYC);
                    break;
                case 2:
                    isCF = true;
                    // isLeftCF becomes true when the boss is right of the player in local x, for
                    // example boss at x 5 and player at x 2.
                    if (transform.localPosition.x > GamePorxy.getInstance().myPlyer.transform.localPosition.x)
                    {
                        isLeftCF = true;
                    }
                    else
                    {
                        isLeftCF = false;
                    }
                    // cfOver is scheduled with 1.1 to end the phase, clearing isCF and returning
                    // to idle.
                    invoke(cfOver, 1.1f);
                    break;
            }
            randomAttack();
        }

        /// <summary>
        /// Next attack to play; starts at 1 and is replaced at the end of every doAttack.
        /// </summary>
        private int index = 1;

        private void randomAttack()
        {
            // Integer Range excludes its upper bound, so index is 1 or 2; attack 2 gets attackFW 8
            // and attack 1 gets 6.
            index = UnityEngine.Random.Range(1, 3);
            if (index == 2)
            {
                attackFW = 8f;
            }
            else
            {
                attackFW = 6f;
            }
        }

        private void cfOver(object obj = null)
        {
            isCF = false;
            playAnimator("idle", 1f);
        }

        private void skill1(object obj = null)
        {
            if (isDeath)
            {
                return;
            }
            // The sound object is parented two levels up, while the projectile shares the boss's
            // parent so local positions line up.
            CreatUI.getInstance().creatObj("sounds/bb_kuwu", transform.parent.parent);
            GameObject p = CreatUI.getInstance().creatObj("cs/skillQiu", transform.parent);
            p.transform.localScale = new Vector3(1f, 1f, 1f);
            p.transform.eulerAngles = transform.eulerAngles;
            p.GetComponent<Bullet7Mediator>().isFire = true;
            // The side follows the y rotation set in doAttack: at 180, a boss at local x 10 spawns
            // the projectile at x 8, one unit up; otherwise at x 12.
            if (transform.eulerAngles.y == 180)
            {
                p.GetComponent<Bullet7Mediator>().isLeft = true;
                p.transform.localPosition = new Vector3(transform.localPosition.x - 2, transform.localPosition.y + 1, 0);
            }
            else
            {
                p.GetComponent<Bullet7Mediator>().isLeft = false;
                p.transform.localPosition = new Vector3(transform.localPosition.x + 2, transform.localPosition.y + 1, 0);
            }
        }

        protected override void gameUpdate()
        {
            if (isDeath)
            {
                return;
            }

            if (GamePorxy.getInstance().myPlyer == null)
            {
                return;
            }
            vigilance();
            findMove();
            attackDistance();
            cf();
        }
    }
}
