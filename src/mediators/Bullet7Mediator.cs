/*
 * Kuwu bomb that grows in place by 1 scale unit per second on each axis until its x scale reaches
 * 2.5, then plays a sound and travels along its local x axis at 7 units per second. Touching the
 * player (1 hp), a floor, a "qiang" or "jnp" object, an "m" target (2 hp) or the "am_boss" body
 * destroys it, with a burst effect or hitObj on some of these, and so does overlapping the
 * camLayer boundary.
 */
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.lite;
using Assets.scripts.model;
using System;
using UnityEngine;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// 动态的kuwu炸弹
    /// </summary>
    public class Bullet7Mediator : GameBaseMediator
    {
        //根据此图层检测摄像机外回收，这些图层包括：floor,floor1,floor2,floor3，floor4；火炮攻击有效的图层：floor,floor1,floor2,floor3，floor4,dg,dg_z,dg_f;脚部攻击打击点图层dgs（包括KW炸弹，floor,floor2,floor3，floor4）
        public LayerMask camLayer;
        /// <summary>
        /// Setting it true before the first update skips the growth phase and launches the bomb at
        /// once.
        /// </summary>
        public bool isFire = false;//是否引爆开始碰触
        private float speed = 7;
        private bool isKanCD = false;
        public bool isLeft = true;
        //自使用参数
        GameObject dg;


        protected override void init()
        {
        }

        protected override void gameUpdate()
        {
            if (isFire)
            {
                this.transform.Translate(speed * Time.deltaTime, 0, 0);
            }
            else
            {
                this.transform.localScale += new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime);
                // If the bomb spawns at scale 1, reaching 2.5 takes 1.5 seconds; once isFire is
                // true this branch stops, so the sound is created only once.
                if (this.transform.localScale.x >= 2.5f)
                {
                    // The sound is parented to the bomb's grandparent rather than the bomb, so
                    // destroying the bomb does not take the sound with it.
                    CreatUI.getInstance().creatObj("sounds/bb_kuwu", this.transform.parent.parent);
                    isFire = true;
                }
            }

            outCam();
        }

        //离开摄像机销毁回收
        private void outCam()
        {
            if (Physics2D.OverlapCircle(transform.position, 0.1f, camLayer))
            {
                Destroy(this.gameObject);
            }
        }

        private void isKanCDBack(System.Object obj)
        {
            isKanCD = false;
        }

        protected void OnCollisionStay2D(Collision2D coll)
        {
            // While the player's isRoll or isCF is set, contact here does nothing.
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject && !GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isRoll && !GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isCF)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
                GameObject effobj = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                effobj.transform.localScale = effobj.transform.localScale;
                effobj.transform.position = transform.position;
                Destroy(this.gameObject);
            }

            string[] objNameArr = coll.gameObject.name.Split('_');
            if (objNameArr[0] == "floor")
            {
                GameObject effobj = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                effobj.transform.localScale = effobj.transform.localScale;
                effobj.transform.position = transform.position;
                Destroy(this.gameObject);
            }

            if (objNameArr[0] == "qiang")
            {
                Destroy(this.gameObject);
            }
            //打中snake
            if (objNameArr[0] == "m")
            {
                coll.gameObject.GetComponent<ObjBaseMediator>().subHp(2);
                Destroy(this.gameObject);
            }

            // The name must hold an underscore, e.g. "am_boss" or "am_boss_1"; only its first two
            // parts are compared.
            if (objNameArr[0] == "am" && objNameArr[1] == "boss")
            {
                Transform fatherObj = base.transform.parent;
                GameObject dgobj = CreatUI.getInstance().creatObj("rzItem/hitObj", fatherObj);
                dgobj.transform.position = transform.position;
                Destroy(this.gameObject);
            }

            if (objNameArr[0] == "jnp")
            {
                Destroy(this.gameObject);
            }

        }
    }
}
