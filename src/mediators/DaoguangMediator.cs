/*
 * Keeps the object named dg_1 fixed to the player: on every update it is moved under the player's
 * parent and placed at the player's local position plus Offset, while objects with any other name
 * are left alone.
 */
using Assets.scripts.ievent;
using Assets.scripts.global;
using UnityEngine;
using Assets.scripts.model;
using Assets.scripts.vo;

namespace Assets.scripts.mediators
{
    public class DaoguangMediator : GameBaseMediator
    {
        public Vector3 Offset = new Vector3(0, 0, 0);
        protected override void init()
        {
        }
        public void OnDestroy()
        {

        }
        protected override void gameUpdate()
        {
            if (this.name == "dg_1")
            {
                transform.parent = GamePorxy.getInstance().myPlyer.transform.parent;
                transform.localPosition = GamePorxy.getInstance().myPlyer.transform.localPosition + Offset;
            }
        }
        protected void OnCollisionStay2D(Collision2D coll)
        {
        }
    }
}
