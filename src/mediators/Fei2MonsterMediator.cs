/*
 * Controls a flying gunner that flaps like the basic flyer. Within 7 units of the player it holds
 * a point 4 units to the player's side and fires a three-bullet spread. Firing runs on its own
 * loop: init schedules doRun every 0.1, and doRun counts doNum down only while engaged, shooting
 * and resetting when it reaches zero. Two dg hits are needed to kill it, each dispatching
 * ACTION_ATTACK_BACK, while a kuwu or jnp hit kills at once. Death creates a sound and effect,
 * rolls dropItem, destroys the object and stops doRun from rescheduling.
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
    public class Fei2MonsterMediator : GameBaseMediator
    {
        private Vector3 startPos;//开始飞的位置

        public bool isGoStart = true;//判断是否在出生点

        private float speed = 0.8f;//速度

        private bool isDeath;

        public GameObject l;

        public GameObject r;

        protected override void init()
        {
            startPos = transform.position;

            l.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            r.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);

            // Starts the doRun loop; each run reschedules itself 0.1 later until the enemy dies.
            invoke(doRun, 0.1f);
        }

        /// <summary>
        /// Counts dg hits; the second one kills.
        /// </summary>
        private int hp=2;

        /// <summary>
        /// Ticks left before the next volley; 23 ticks of 0.1 give roughly 2.3 between volleys. It
        /// only counts down while engaged, so leaving range pauses it rather than resetting it.
        /// </summary>
        private int doNum = 23;

        private void doRun(object obj)
        {
            if (isDeath)
            {
                return;
            }
            // isGoStart false means gameUpdate found the player within 7 units on its most recent
            // frame.
            if (!isGoStart && GamePorxy.getInstance().myPlyer != null)
            {
                doNum--;
                if (doNum <= 0)
                {
                    doNum = 23;
                    // Aim angle in radians from the enemy's origin straight to the player.
                    // Example: a player 4 right and 4 above gives atan(1), about 0.785, so about
                    // 45 degrees. For a player on the left the sign is flipped because creatBullet
                    // mirrors with a 180 y rotation.
                    float dest = Mathf.Atan((GamePorxy.getInstance().myPlyer.transform.position.y - transform.position.y) / (GamePorxy.getInstance().myPlyer.transform.position.x - transform.position.x));

                    float angle = 0;
                    if (GamePorxy.getInstance().myPlyer.transform.position.x >= transform.position.x)
                    {
                        angle = dest * 180 / 3.14f;
                    }
                    else
                    {
                        angle = -dest * 180 / 3.14f;
                    }
                    creatBullet(new Vector3(0, 0, angle));

                    // Spread of 30 degrees to either side of the aimed shot.
                    creatBullet(new Vector3(0, 0, angle+30));

                    creatBullet(new Vector3(0, 0, angle - 30));
                }
            }
            // Rescheduled on every tick, engaged or not, so the loop keeps polling until death.
            invoke(doRun, 0.1f);
        }

        public void creatBullet(Vector3 angle)
        {
            // bullet2 objects are shrunk to 0.1 and steered through Bullet2Mediator's isLeft.
            GameObject bullet1 = CreatUI.getInstance().creatObj("rzItem/bullet2", transform.parent);
            bullet1.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            bool isLeft = false;
            // Left when the enemy is at or right of the player in world x; the bullet spawns 0.85
            // to that side at the enemy's own height.
            if (transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
            {
                isLeft = true;
            }

            bullet1.GetComponent<Bullet2Mediator>().isLeft = isLeft;
            if (isLeft)
            {
                bullet1.transform.eulerAngles = (new Vector3(0, 180, 0)) + angle;
                bullet1.transform.localPosition = new Vector3(transform.localPosition.x - 0.85f, transform.localPosition.y, 0);
            }
            else
            {
                bullet1.transform.eulerAngles = angle;
                bullet1.transform.localPosition = new Vector3(transform.localPosition.x + 0.85f, transform.localPosition.y, 0);
            }
        }

        protected override void gameUpdate()
        {
            if (l.GetComponent<SpriteRenderer>().color.a == 1)
            {
                l.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);
                r.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                l.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                r.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            }

            if (GamePorxy.getInstance().myPlyer == null)
            {
                return;
            }
            // Measured in full 3D world space, so any z difference also counts toward the 7-unit
            // radius.
            Vector3 disT = transform.position - GamePorxy.getInstance().myPlyer.transform.position;

            if (disT.magnitude < 7f)
            {
                isGoStart = false;
            }
            else
            {
                isGoStart = true;
            }

            if (isGoStart)
            {
                // Same easing as the approach: each frame closes 0.8 * deltaTime of the remaining
                // gap.
                transform.position = Vector3.Lerp(transform.position, startPos, speed * Time.deltaTime);
            }
            else
            {
                Vector3 p2;
                // Hovers on whichever side it is already on, so it keeps a 4-unit gap instead of
                // touching the player. Example: enemy at x 10 and player at x 7 targets x 11, 0.4
                // up.
                if (transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
                {
                    p2 = GamePorxy.getInstance().myPlyer.transform.position + new Vector3(4f, 0.4f, 0);
                }
                else
                {
                    p2 = GamePorxy.getInstance().myPlyer.transform.position + new Vector3(-4f, 0.4f, 0);
                }

                transform.position = Vector3.Lerp(transform.position, p2, speed * Time.deltaTime);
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
                // Each new contact costs the player 1 hp; the enemy takes no damage from it.
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
            }

            var tmp = coll.gameObject.name.Split('_');
            if (tmp[0] == "dg")
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);

                // Only dg hits lower hp; the first leaves a hitObj effect 0.5 above the enemy, and
                // the second kills.
                hp--;
                if (hp <= 0)
                {
                    isDeath = true;
                    CreatUI.getInstance().creatObj("sounds/bb_hit", transform.parent.parent);
                    GameObject p = CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent);
                    p.transform.localPosition = transform.localPosition;
                    dropItem();
                    Destroy(gameObject);
                }
                else
                {
                    GameObject p2 = CreatUI.getInstance().creatObj("rzItem/hitObj", transform.parent);
                    p2.transform.localPosition = transform.localPosition + new Vector3(0, 0.5f, 0);
                }
            }
            else if (tmp[0] == "kuwu" || tmp[0] == "jnp")
            {
                // kuwu and jnp hits kill regardless of remaining hp.
                isDeath = true;
                CreatUI.getInstance().creatObj("sounds/bb_hit", transform.parent.parent);
                GameObject p = CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent);
                p.transform.localPosition = transform.localPosition;
                // Only the kunai carries a KuwuMediator.
                if (tmp[0] == "kuwu")
                {
                    coll.gameObject.GetComponent<KuwuMediator>().remove();
                }
                dropItem();
                Destroy(gameObject);
            }
        }

        private void dropItem()
        {
            // Same table as the basic flyer. dropItem1 drops 20% of the time. dropItem2 and
            // dropItem3 drop 7% each when the hero's flags allow; otherwise nothing drops.
            int index = UnityEngine.Random.Range(0, 100);
            if (index < 20)
            {
                GameObject p = CreatUI.getInstance().creatObj("rzItem/dropItem1", transform.parent);
                p.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                p.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f, 0);
            }
            else if (index >= 20 && index < 27)
            {
                if (GamePorxy.getInstance().heroVO.isDorpHp)
                {
                    GameObject p = CreatUI.getInstance().creatObj("rzItem/dropItem2", transform.parent);
                    p.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    p.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f, 0);
                }
            }
            else if (index >= 27 && index < 34)
            {
                if (GamePorxy.getInstance().heroVO.isDorpMp)
                {
                    GameObject p = CreatUI.getInstance().creatObj("rzItem/dropItem3", transform.parent);
                    p.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    p.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f, 0);
                }
            }
        }
    }
}
