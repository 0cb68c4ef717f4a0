/*
 * Damages the player through PlayerMediator.subHp on every physics step of contact and removes any
 * touching object whose name begins with kuwu; it keeps no state.
 */
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using DG.Tweening;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class JGMediator : GameBaseMediator
    {
        protected override void init()
        {

        }

        protected override void gameUpdate()
        {

        }
        protected void OnCollisionStay2D(Collision2D coll)
        {
            if (GamePorxy.getInstance().myPlyer != null)
            {
                if (coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
                {
                    GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp();
                }
            }
            // Checked for every contact, the player's included, using the name prefix before the
            // first underscore.
            string[] collider = coll.gameObject.name.Split('_');
            if (collider[0] == "kuwu")
            {
                KuwuMediator tem = coll.gameObject.GetComponent<KuwuMediator>();
                tem.remove();
            }
        }
    }
}
