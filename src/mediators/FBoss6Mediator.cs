/*
 * Drives a boss that, on each attack, either starts a reposition or plays one of three attack
 * animations and schedules the matching skill. doAttack draws the choice fresh from 0 to 3, and 0
 * calls changePosStart with no attack animation. While isChange is set, gameUpdate runs only
 * changePos and skips vigilance, findMove and attackDistance. skill1 fires a full-size projectile
 * with a sound, skill2 a half-size one with neither sound nor isFire, and skill3 chains three
 * skill1 shots.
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
    public class FBoss6Mediator : FrameObjBaseMediator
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

            if (GamePorxy.getInstance().myPlyer.transform.position.x < transform.position.x)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }

            // Range(0, 4) yields 0 to 3, so about one attack in four is a reposition instead of a
            // shot.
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
                    // The extra 0.3f is handed to invoke along with skill1; skill1 treats any
                    // non-null obj as a float height offset.
                    invoke(skill1, 1f, 0.3f);
                    break;
                case 2:
                    invoke(skill2, 0.65f);
                    break;
                case 3:
                    invoke(skill3, attackYC);
                    break;
            }
        }

        protected void skill1(object obj = null)
        {
            if (isDeath)
            {
                return;
            }

            // The height offset stays 0 when no argument arrives, as when skill3 calls skill1
            // directly.
            float y = 0;

            if (obj != null)
            {
                // Unboxing cast: obj must hold a boxed float, or the cast throws
                // InvalidCastException.
                y = (float)obj;
            }

            CreatUI.getInstance().creatObj("sounds/bb_kuwu", transform.parent.parent);
            GameObject p = CreatUI.getInstance().creatObj("cs/skillQiu", transform.parent);
            p.transform.localScale = new Vector3(1f, 1f, 1f);
            p.transform.eulerAngles = transform.eulerAngles;
            p.GetComponent<Bullet7Mediator>().isFire = true;
            if (transform.eulerAngles.y == 180)
            {
                p.GetComponent<Bullet7Mediator>().isLeft = true;
                // Example: a boss at local (4, 0) facing left places the projectile at (3, 0.95 +
                // y).
                p.transform.localPosition = new Vector3(transform.localPosition.x - 1, transform.localPosition.y + 0.95f + y, 0);
            }
            else
            {
                p.GetComponent<Bullet7Mediator>().isLeft = false;
                p.transform.localPosition = new Vector3(transform.localPosition.x + 1, transform.localPosition.y + 0.95f + y, 0);
            }
        }

        protected void skill2(object obj = null)
        {
            if (isDeath)
            {
                return;
            }
            GameObject p = CreatUI.getInstance().creatObj("cs/skillQiu", transform.parent);
            // Half scale, and unlike skill1 no sound is created and isFire is left unset.
            p.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            p.transform.eulerAngles = transform.eulerAngles;
            if (transform.eulerAngles.y == 180)
            {
                p.GetComponent<Bullet7Mediator>().isLeft = true;
                p.transform.localPosition = new Vector3(transform.localPosition.x - 1, transform.localPosition.y + 0.95f, 0);
            }
            else
            {
                p.GetComponent<Bullet7Mediator>().isLeft = false;
                p.transform.localPosition = new Vector3(transform.localPosition.x + 1, transform.localPosition.y + 0.95f, 0);
            }
        }

        protected void skill3(object obj = null)
        {
            if (isDeath)
            {
                return;
            }

            // Fires now and again after 0.3 and 0.6, three shots in all. Each shot uses the boss's
            // rotation at that moment and is skipped if the boss has died.
            skill1();

            invoke(skill1, 0.3f);

            invoke(skill1, 0.6f);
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

            // While repositioning, movement and range checks wait until isChange is cleared.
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
