/*
 * Controls a flying enemy that flaps by swapping two child sprites, hovers at its spawn point and
 * homes in on the player once within 6.5 units. Each new collision with the player costs the
 * player 1 hp. A hit from an object whose name begins with dg, kuwu or jnp before the first
 * underscore kills it outright. Death creates a sound and a death effect, rolls dropItem for a
 * possible pickup and destroys the object. isDeath keeps further collisions before the deferred
 * Destroy from repeating this.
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
    public class Fei1MonsterMediator : GameBaseMediator
    {
        private Vector3 startPos;//开始飞的位置

        public bool isGoStart = true;//判断是否在出生点

        private float speed = 0.8f;//速度

        private bool isDeath;

        public GameObject l;

        public GameObject r;

        protected override void init()
        {
            // World position captured once; the enemy eases back here whenever the player is out
            // of range.
            startPos = transform.position;

            // l starts opaque and r hidden; gameUpdate then swaps them every frame to animate the
            // wings.
            l.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            r.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);
        }

        protected override void gameUpdate()
        {
            // The swap runs before the player check, so the flapping continues even with no
            // player.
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
            Vector3 disT = transform.position - GamePorxy.getInstance().myPlyer.transform.position;

            // Re-evaluated every frame with no margin: a player at 6.4 units is chased, and at 6.6
            // the enemy heads home.
            if (disT.magnitude < 6.5f)
            {
                isGoStart = false;
            }
            else
            {
                isGoStart = true;
            }

            if (isGoStart)
            {
                // Lerp by 0.8 * deltaTime closes a fraction of the remaining gap, about 1.3
                // percent per frame at 60 frames per second, so the motion eases in and never
                // quite arrives.
                transform.position = Vector3.Lerp(transform.position, startPos, speed * Time.deltaTime);
            }
            else
            {
                // Targets a point 0.4 above the player's origin.
                Vector3 p2= GamePorxy.getInstance().myPlyer.transform.position + new Vector3(0, 0.4f, 0);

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
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
            }

            // The hit type is the name prefix before the first underscore, so "kuwu_3" gives
            // "kuwu"; a name with no underscore is compared whole.
            var tmp = coll.gameObject.name.Split('_');
            if (tmp[0] == "dg")
            {
                // Dispatched only for dg hits, before the enemy is removed.
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);

                isDeath = true;
                CreatUI.getInstance().creatObj("sounds/bb_hit", transform.parent.parent);
                GameObject p = CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent);
                p.transform.localPosition = transform.localPosition;
                dropItem();
                Destroy(gameObject);
            }
            else if (tmp[0] == "kuwu" || tmp[0] == "jnp")
            {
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
            // Roll 0 to 99: 0-19 (20%) always drops dropItem1. 20-26 (7%) drops dropItem2 and
            // 27-33 (7%) drops dropItem3, each only when the hero's matching flag is set. 34-99
            // drops nothing.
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
