/*
 * A one-time pickup that refills the hero's hp to maxHp. On init it looks up gyDic under the key
 * mapId + "_" + id, and if that entry is 1 (already taken on this map) it destroys itself at once.
 * Otherwise it starts a bobbing loop that reschedules itself every 0.1 seconds. When the current
 * player touches it, it creates the sounds/bb_hpAndMp object, records the key as 1, refills hp,
 * raises CHANGE_HP and destroys itself.
 */
using UnityEngine;
using Assets.scripts.model;
using Assets.scripts.ievent;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
    public class AddHpMediator : GameBaseMediator
    {
        /// <summary>
        /// Combined with the map id to form the gyDic key, so two pickups on the same map need
        /// different ids; for example, mapId 3 and id 2 give "3_2".
        /// </summary>
        public int id;
        private bool isDown = true;
        /// <summary>
        /// Step counter for the bob; it runs 0 to 15 while moving down, then 15 back to 0 while
        /// moving up.
        /// </summary>
        private int index = 0;

        protected override void init()
        {
            if (GamePorxy.getInstance().gyDic.ContainsKey(GamePorxy.getInstance().mapId + "_" + id) && GamePorxy.getInstance().gyDic[GamePorxy.getInstance().mapId + "_" + id] == 1)
            {
                GameObject.Destroy(gameObject);
                return;
            }
            invoke(moveUpDown, 0.1f);
        }
        private void moveUpDown(object obj)
        {
            if (isDown == true)
            {
                index++;
                // Each step moves 0.01, so the pickup travels 0.15 below its start over 1.5
                // seconds, then returns.
                this.transform.localPosition -= new Vector3(0.0f, 0.01f, 0.0f);
                if (index >= 15)
                {
                    isDown = false;
                }
            }
            else
            {
                index--;
                this.transform.localPosition += new Vector3(0.0f, 0.01f, 0.0f);
                if (index <= 0)
                {
                    isDown = true;
                }
            }
            invoke(moveUpDown, 0.1f);
        }

        protected override void gameUpdate()
        {
        }

        protected void OnCollisionStay2D(Collision2D coll)
        {
            // OnCollisionStay2D keeps firing while contact lasts, and Destroy only takes effect at
            // the end of the frame, so cw (set below) stops a second refill.
            if (cw == true)
            {
                return;
            }
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                CreatUI.getInstance().creatObj("sounds/bb_hpAndMp", this.transform.parent.parent);
                // Writing the key before destroying is what makes init remove this pickup the next
                // time the map loads.
                GamePorxy.getInstance().gyDic[GamePorxy.getInstance().mapId + "_" + id] = 1;
                cw = true;
                GamePorxy.getInstance().heroVO.hp = GamePorxy.getInstance().heroVO.maxHp;
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.CHANGE_HP);
                GameObject.Destroy(gameObject);
            }
        }
    }
}
