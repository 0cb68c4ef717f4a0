/*
 * Pushes the player horizontally away from this object's centre with a force of 500 on every
 * physics step they stay in contact; it keeps no timers or state.
 */
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using DG.Tweening;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class HuoMediator : GameBaseMediator
    {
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
                // A player at exactly the same x as the centre is pushed left.
                if (GamePorxy.getInstance().myPlyer.transform.position.x <= transform.position.x)
                {
                    GamePorxy.getInstance().myPlyer.GetComponent<Rigidbody2D>().AddForce(Vector3.left * 500f);
                }
                else
                {
                    GamePorxy.getInstance().myPlyer.GetComponent<Rigidbody2D>().AddForce(Vector3.right * 500f);
                }
            }
        }
    }
}
