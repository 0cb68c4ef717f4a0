using UnityEngine;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// The hero.
    /// </summary>
    public class PlayerMediator : ObjBaseMediator
    {
        public override void subHp(int hp = 1)
        {
        }

        public void wallTouchHandler()
        {
        }
    }
}
