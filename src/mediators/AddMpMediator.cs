/*
 * Same as the hp pickup, but refills mp to maxMp and raises CHANGE_MP. Taken state is kept in
 * gyDic under mapId + "_" + id, shared with every other pickup, so an hp and an mp pickup on one
 * map must not share an id. When the entry is 1, init destroys the pickup. Until taken, it bobs
 * 0.15 down and back, in 0.01 steps scheduled 0.1 seconds apart.
 */
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
    public class AddMpMediator : GameBaseMediator
    {
        public int id;
        private bool isDown = true;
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
                // After 15 steps down, isDown flips and the next 15 calls move it back up, ending
                // at its starting height.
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
            // cw blocks repeat handling on later physics steps before the deferred Destroy removes
            // the object.
            if (cw == true)
            {
                return;
            }
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                CreatUI.getInstance().creatObj("sounds/bb_hpAndMp", this.transform.parent.parent);
                GamePorxy.getInstance().gyDic[GamePorxy.getInstance().mapId + "_" + id] = 1;
                cw = true;
                // Sets mp straight to maxMp, so mp is filled fully whatever its current value.
                GamePorxy.getInstance().heroVO.mp = GamePorxy.getInstance().heroVO.maxMp;
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.CHANGE_MP);
                GameObject.Destroy(gameObject);
            }
        }
    }
}
