/*
 * Drives a boss with three attacks: a delayed projectile, a timed phase flagged through isCF and
 * isLeftCF, and a physics jump toward the player. randomAttack picks each attack one call ahead
 * and sets attackFW to 8, 7 or 6 for it. Because index starts at 1, the first attack is always the
 * projectile. The jump sets isJump, which makes gameUpdate skip vigilance, findMove,
 * attackDistance and cf. jumpOver then clears isJump, dispatches FYZHENGPING with the value 2 and
 * returns to idle.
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
    public class FBoss7Mediator : FrameObjBaseMediator
    {
        /// <summary>
        /// Set only by the jump attack; while true, gameUpdate returns early every frame.
        /// </summary>
        private bool isJump;

        public void OnDestroy()
        {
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

            playAnimator("attack" + index, 1f);

            switch (index)
            {
                case 1:
                    invoke(skill1, attackYC);
                    break;
                case 2:
                    isCF = true;
                    if (transform.localPosition.x > GamePorxy.getInstance().myPlyer.transform.localPosition.x)
                    {
                        isLeftCF = true;
                    }
                    else
                    {
                        isLeftCF = false;
                    }
                    // cfOver is scheduled with 1.8 to clear isCF and play idle.
                    invoke(cfOver, 1.8f);
                    break;
                case 3:
                    isJump = true;
                    if (transform.localPosition.x > GamePorxy.getInstance().myPlyer.transform.localPosition.x)
                    {
                        // The two AddForce calls add up to one push of (-500, 700), left and up
                        // toward a player on the left; the else branch mirrors it to the right.
                        GetComponent<Rigidbody2D>().AddForce(Vector3.left * 500);
                        GetComponent<Rigidbody2D>().AddForce(Vector3.up * 700);
                    }
                    else
                    {
                        GetComponent<Rigidbody2D>().AddForce(Vector3.right * 500);
                        GetComponent<Rigidbody2D>().AddForce(Vector3.up * 700);
                    }
                    // jumpOver is scheduled with 0.5 whether or not the boss has landed; it only
                    // clears the flag, notifies and resets the animation.
                    invoke(jumpOver, 0.5f);
                    break;
            }
            randomAttack();
        }

        private int index = 1;

        private void randomAttack()
        {
            // Range(1, 4) yields 1, 2 or 3, which get attackFW 8, 7 and 6 respectively.
            index = UnityEngine.Random.Range(1, 4);

            if (index == 1)
            {
                attackFW = 8f;
            }else if(index == 2)
            {
                attackFW = 7f;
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

        private void jumpOver(object obj = null)
        {
            isJump = false;

            // Broadcast through the global Dispatcher with argument 2 when the jump phase ends.
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.FYZHENGPING, 2);
            playAnimator("idle", 1f);
        }

        private void skill1(object obj = null)
        {
            if (isDeath)
            {
                return;
            }
            CreatUI.getInstance().creatObj("sounds/bb_kuwu", transform.parent.parent);
            GameObject p = CreatUI.getInstance().creatObj("cs/skillQiu", transform.parent);
            p.transform.localScale = new Vector3(1f, 1f, 1f);
            p.transform.eulerAngles = transform.eulerAngles;
            p.GetComponent<Bullet7Mediator>().isFire = true;
            // Facing left (y 180) puts the projectile 2 units left and 1 up, so a boss at local x
            // 6 fires from x 4.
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

            if (isJump)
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
