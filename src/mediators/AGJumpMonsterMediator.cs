/*
 * Runs a monster that patrols back and forth between startPos and endPos, hops on a fixed timer,
 * and dies when hit by a player weapon. init derives the travel vector and starts a
 * self-rescheduling 0.1 s tick that drives the jumps. gameUpdate moves the monster along that
 * vector each frame and flips direction at the ends. The collision handler decides from the other
 * object's name whether the monster dies. On death it spawns effects, may drop an item, and
 * destroys itself.
 */
using Assets.scripts.global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.utils;
using Assets.scripts.vo;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class AGJumpMonsterMediator : GameBaseMediator
    {
        /// <summary>
        /// True while heading from startPos toward endPos. gameUpdate flips it at each end of the
        /// path.
        /// </summary>
        public bool isGoEnd = true;
        public Vector3 startPos;
        public Vector3 endPos;
        /// <summary>
        /// Travel vector endPos - startPos, fixed in init. Only its normalized direction is used
        /// for movement, so speed alone sets units per second.
        /// </summary>
        private Vector3 offSet;
        private float speed = 1.5f;
        /// <summary>
        /// Countdown in 0.1 s ticks. Starting from 20, a jump fires every 20 ticks, which is about
        /// every 2 seconds.
        /// </summary>
        private int jumpTime = 20;

        private bool isDeath;

        public GameObject jumpObj; 

        /// <summary>
        /// Starts with jumpObj fully transparent and schedules the first tick.
        /// </summary>
        protected override void init()
        {
            offSet = endPos - startPos;
            jumpObj.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
            invoke(jumpHandler,0.1f);
        }
        /// <summary>
        /// Reschedules itself on every call, so the tick runs for as long as the object exists.
        /// Trace: the count falls 20→0 over 20 ticks. At 0 jumpObj is shown, an upward force of 500
        /// is applied and the count is reset to 20. Five ticks later (about 0.5 s) it reaches 15
        /// and jumpObj is hidden again.
        /// </summary>
        private void jumpHandler(object obj)
        {
            jumpTime--;
            if(jumpTime == 15)
            {
                jumpObj.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            }
            if(jumpTime <= 0)
            {
                jumpTime = 20;
                jumpObj.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                GetComponent<Rigidbody2D>().AddForce(Vector3.up*500);
               
            }
            invoke(jumpHandler, 0.1f);
        }


        /// <summary>
        /// The turn tests compare x alone, so the patrol expects endPos.x to be greater than
        /// startPos.x. The Y rotation of 180 or 0 mirrors the sprite to face the direction of
        /// travel.
        /// </summary>
        protected override void gameUpdate()
        {
            if (isGoEnd)
            {
                transform.localPosition +=  offSet.normalized * speed * Time.deltaTime;

                transform.eulerAngles = new Vector3(0,180,0); 

                if (transform.localPosition.x>=endPos.x)
                {
                    isGoEnd = false;
                }
              
            }
            else
            {
                transform.localPosition -= offSet.normalized * speed * Time.deltaTime;
                transform.eulerAngles = new Vector3(0, 0, 0); 

                if (transform.localPosition.x <= startPos.x)
                {
                    isGoEnd = true;
                  
                }
            }

          

        }


        /// <summary>
        /// isDeath blocks more hits after a fatal one, because Destroy only takes effect at the end
        /// of the frame. Touching the player costs the player 1 hp but does not kill the monster.
        /// </summary>
        protected void OnCollisionEnter2D(Collision2D coll)
        {
            if (isDeath) return;
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
            }
            // The name part before the first underscore picks the case. A name with no underscore
            // is compared whole, and any unmatched prefix does nothing.
            string[] ns = coll.gameObject.name.Split('_');
            if (ns[0] == "dg")
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                isDeath = true;
                // The hit sound goes under the grandparent, while the death effect goes under the
                // parent at the monster's local position.
                CreatUI.getInstance().creatObj("sounds/bb_hit", transform.parent.parent);
                CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent).transform.localPosition = transform.localPosition;

                dropItem();
                Destroy(gameObject);
            }
            else if (ns[0] == "kuwu")
            {
                isDeath = true;
                CreatUI.getInstance().creatObj("sounds/bb_hit", transform.parent.parent);
                CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent).transform.localPosition = transform.localPosition;
                // The kunai is told to remove itself.
                coll.gameObject.GetComponent<KuwuMediator>().remove();
                dropItem();
                Destroy(gameObject);
            }
            else if(ns[0] == "jnp")
            {
                isDeath = true;
                CreatUI.getInstance().creatObj("sounds/bb_hit", transform.parent.parent);
                CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent).transform.localPosition = transform.localPosition;
                dropItem();
                Destroy(gameObject);
            }

        }

        /// <summary>
        /// Rolls 0–99. Below 20 (20%) spawns dropItem1. 20–26 (7%) spawns dropItem2, but only if
        /// heroVO.isDorpHp is set. 27–33 (7%) spawns dropItem3, but only if isDorpMp is set. If a
        /// flag is off, that roll drops nothing and there is no reroll. Each drop is at half scale,
        /// 0.6 above the monster.
        /// </summary>
        private void dropItem()
        {
            int n = Random.Range(0, 100);

            if(n < 20)
            {
                GameObject obj = CreatUI.getInstance().creatObj("rzItem/dropItem1", transform.parent);
                obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                obj.transform.localPosition =transform.localPosition + new Vector3(0,0.6f,0);
            }

            else if(n >= 20 && n < 27 && GamePorxy.getInstance().heroVO.isDorpHp)
            {
                GameObject obj = CreatUI.getInstance().creatObj("rzItem/dropItem2", transform.parent);
                obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                obj.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f, 0);
            }
            else if(n >= 27 && n < 34 && GamePorxy.getInstance().heroVO.isDorpMp)
            {
                GameObject obj = CreatUI.getInstance().creatObj("rzItem/dropItem3", transform.parent);
                obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                obj.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f, 0);
            }
        }

    }
}
