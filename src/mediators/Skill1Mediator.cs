/*
 * Shows five background objects one at a time as a stepped animation, and hurts the player while
 * touching them. startShow steps forward from skill1 to skill5 at 0.1 s intervals, leaving skill5
 * shown. removeShow steps back from skill4 to skill1, then hides all five.
 */
using Assets.scripts.model;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class Skill1Mediator : GameBaseMediator
    {
        public GameObject skill1;//技能的背景图片
        public GameObject skill2;
        public GameObject skill3;
        public GameObject skill4;
        public GameObject skill5;
        protected override void init()
        {
            removeSkill();
        }
        public void startShow()
        {
            invoke(showSkill, 0.1f, skill1);
            invoke(showSkill, 0.2f, skill2);
            invoke(showSkill, 0.3f, skill3);
            invoke(showSkill, 0.4f, skill4);
            invoke(showSkill, 0.5f, skill5);
        }
        public void removeShow()
        {
            invoke(showSkill, 0.1f, skill4);
            invoke(showSkill, 0.2f, skill3);
            invoke(showSkill, 0.3f, skill2);
            invoke(showSkill, 0.4f, skill1);
            invoke(removeSkill, 0.5f);
        }
        /// <summary>
        /// Hides all five before activating the one passed in, so at most one is active after each
        /// step.
        /// </summary>
        private void showSkill(object obj)
        {
            removeSkill();
            ((GameObject)obj).SetActive(true);
        }
        private void removeSkill(object obj = null)
        {
            this.skill1.SetActive(false);
            this.skill2.SetActive(false);
            this.skill3.SetActive(false);
            this.skill4.SetActive(false);
            this.skill5.SetActive(false);
        }
        protected override void gameUpdate()
        {
        }

        // 碰撞体2D持续接触任意碰撞体时被调用  
        protected void OnCollisionStay2D(Collision2D coll)
        {
            // Unity calls this on every physics step while contact lasts, so subHp(3) repeats for
            // as long as the player stays in contact.
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(3);
            }
        }
    }
}
