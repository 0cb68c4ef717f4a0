/*
 * Runs a short timed hit. At 0.3 s it spawns a sound object under its grandparent and makes its
 * box collider solid; at 1.2 s it turns the collider back into a trigger; at 1.5 s it destroys
 * itself. Trigger colliders receive no OnCollisionStay2D calls, so the player loses 1 hp per
 * physics step only while the collider is solid.
 */
using Assets.scripts.model;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class SkillBoss8Mediator : GameBaseMediator
    {
        protected override void init()
        {
            invoke(skillFire, 0.3f);
            invoke(removeBox, 1.2f);
            invoke(remove, 1.5f);
        }
        private void skillFire(object obj)
        {
            CreatUI.getInstance().creatObj("sounds/bb_kuwu", this.transform.parent.parent);
            this.GetComponent<BoxCollider2D>().isTrigger = false;
        }
        protected override void gameUpdate()
        {

        }

        private void removeBox(object obj)
        {
            this.GetComponent<BoxCollider2D>().isTrigger = true;
        }
        private void remove(object obj)
        {
            Destroy(this.gameObject);
        }

        // 碰撞体2D持续接触任意碰撞体时被调用  
        protected void OnCollisionStay2D(Collision2D coll)
        {
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
            }
        }
    }
}
