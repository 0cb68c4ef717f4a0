/*
 * Banana disc that flies along its local x axis at 8 units per second and is destroyed on touching
 * the player (1 hp, unless rolling or isCF), a floor, a "qiang" wall, an "m" target (2 hp), the
 * "am_boss" body, a "jnp" object or the camLayer boundary. With heroVO.isFantan on, a "dg" object
 * deflects it. The deflection plays the burst effect and hit sound, dispatches ACTION_ATTACK_BACK
 * and removes the disc.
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
    /// 香蕉飞盘
    /// </summary>
    public class Bullet8Mediator : GameBaseMediator
    {
        //根据此图层检测摄像机外回收，这些图层包括：floor,floor1,floor2,floor3，floor4；火炮攻击有效的图层：floor,floor1,floor2,floor3，floor4,dg,dg_z,dg_f;脚部攻击打击点图层dgs（包括KW炸弹，floor,floor2,floor3，floor4）
        public LayerMask camLayer;
        private float speed = 8;
        private bool isKanCD = false;
        public bool isLeft = true;
        //自使用参数
        GameObject dg;


        protected override void init()
        {
        }

        protected override void gameUpdate()
        {
            this.transform.Translate(speed * Time.deltaTime, 0, 0);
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
            // Contact is ignored while the player's isRoll or isCF is set; otherwise it costs 1 hp
            // and bursts the disc.
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject && !GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isRoll && !GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isCF)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
                GameObject effobj = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                effobj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                effobj.transform.position = transform.position;
                Destroy(this.gameObject);
            }

            string[] objNameArr = coll.gameObject.name.Split('_');

            // Once set, isKanCD stays set for the disc's lifetime, so this deflection block runs
            // at most once per disc.
            if (objNameArr[0] == "dg" && GamePorxy.getInstance().heroVO.isFantan && !isKanCD && dg != coll.gameObject)
            {
                #region 反弹

                isKanCD = true;
                dg = coll.gameObject;
                speed = 12;
                GameObject effobj = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                effobj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                effobj.transform.position = transform.position;
                // The sound is parented to the disc's grandparent rather than the disc, so
                // destroying the disc does not take the sound with it.
                CreatUI.getInstance().creatObj("sounds/bb_hit", this.transform.parent.parent);
                // Broadcast with no payload through the shared Dispatcher, so every listener
                // registered for ACTION_ATTACK_BACK learns of the deflection.
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                Destroy(this.gameObject);
                #endregion
            }

            if (objNameArr[0] == "floor")
            {
                GameObject effobj = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                effobj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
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
