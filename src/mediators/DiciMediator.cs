/*
 * Takes subHp from the player on every physics step the player's body stays in contact with this
 * collider; contact with anything else does nothing.
 */
using Assets.scripts.ievent;
using Assets.scripts.global;
using UnityEngine;
using Assets.scripts.model;
using Assets.scripts.vo;

namespace Assets.scripts.mediators
{
    public class DiciMediator : GameBaseMediator
    {
        public int subHp = 3;
        protected override void init()
        {
        }
        protected override void gameUpdate()
        {
        }
        protected void OnCollisionStay2D(Collision2D coll)
        {
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(subHp);
            }
        }
    }
}
