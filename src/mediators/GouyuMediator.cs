/*
 * Runs a collectible that bobs in place. When the player touches it, it adds one to heroVO.money,
 * dispatches CHANGE_MONEY and records itself in gyDic so it stays gone. The gyDic key is mapId, an
 * underscore and id, so map 3 with id 7 uses 3_7, and two pickups with the same id on one map
 * share a key.
 */
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using DG.Tweening;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class GouyuMediator : GameBaseMediator
    {
        private int index = 0;
        private bool isDown = true;
        public int id;
        protected override void init()
        {
            // A stored 1 means this pickup was already collected, so the object is destroyed
            // before its bobbing starts.
            if (GamePorxy.getInstance().gyDic.ContainsKey(GamePorxy.getInstance().mapId + "_" + id))
            {
                if (GamePorxy.getInstance().gyDic[GamePorxy.getInstance().mapId + "_" + id] == 1)
                {
                    Destroy(gameObject);
                    return;
                }
            }
            invoke(moveUpDown, 0.1f);
        }

        private void moveUpDown(object obj)
        {
            // Every 0.1 s it moves 0.01 down for 15 ticks and then 0.01 up for 15 ticks, a swing
            // of 0.15 below where it was placed.
            if (isDown)
            {
                index++;
                transform.localPosition -= new Vector3(0f, 0.01f, 0f);
                if (index >= 15)
                {
                    isDown = false;
                }
            }
            else
            {
                index--;
                transform.localPosition += new Vector3(0f, 0.01f, 0f);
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
            if (cw)
            {
                return;
            }
            if (GamePorxy.getInstance().myPlyer != null)
            {
                if (coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
                {
                    GamePorxy.getInstance().gyDic[GamePorxy.getInstance().mapId + "_" + id] = 1;
                    cw = true;
                    GamePorxy.getInstance().heroVO.money += 1;
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.CHANGE_MONEY);
                    Destroy(gameObject);
                }
            }
        }
    }
}
