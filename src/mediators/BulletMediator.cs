/*
 * Basic bullet that flies along its local x axis at 6 units per second and is destroyed on
 * touching the player (1 hp, with no roll check), a floor, a "qiang" or "jnp" object, an "m"
 * target (2 hp), the "am_boss" body or the camLayer boundary. With heroVO.isFantan on, a "dg"
 * object sends it back instead. The bullet speeds up to 12, turns to the deflector's facing, moves
 * to layer 8 and dispatches TIME_SUB and ACTION_ATTACK_BACK, and it is not destroyed.
 */
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.lite;
using Assets.scripts.model;
using System;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class BulletMediator : GameBaseMediator
    {

        //根据此图层检测摄像机外回收，这些图层包括：floor,floor1,floor2,floor3，floor4；火炮攻击有效的图层：floor,floor1,floor2,floor3，floor4,dg,dg_z,dg_f;脚部攻击打击点图层dgs（包括KW炸弹，floor,floor2,floor3，floor4）
        public LayerMask camLayer;
        private float speed = 6;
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
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);

                Destroy(this.gameObject);
            }

            string[] objNameArr = coll.gameObject.name.Split('_');

            if (objNameArr[0] == "dg" && GamePorxy.getInstance().heroVO.isFantan && !isKanCD && dg != coll.gameObject)
            {
                #region 反弹

                // isKanCDBack clears the flag after the 0.2 delay, but dg keeps the last
                // deflector, so that same object can never return the bullet again while a
                // different one can once the cooldown ends.
                isKanCD = true; invoke(isKanCDBack, 0.2f, null);
                dg = coll.gameObject;
                speed = 12;
                GameObject effobj = CreatUI.getInstance().creatObj("eff/xlFire", transform.parent);
                effobj.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                effobj.transform.position = transform.position;
                CreatUI.getInstance().creatObj("sounds/bb_ft", this.transform.parent.parent);
                // Copies the deflector's facing: a y angle of exactly 0 leaves the bullet
                // unrotated, so Translate moves it toward +x; any other value, e.g. 180, rotates
                // it to 180 and sends it toward -x.
                if (coll.transform.eulerAngles.y == 0)
                {
                    isLeft = false;
                    transform.eulerAngles = new Vector3(0, 0, 0);
                }
                else
                {
                    isLeft = true;
                    transform.eulerAngles = new Vector3(0, 180, 0);
                }
                // Changing the layer changes which colliders it meets under the physics collision
                // matrix.
                this.gameObject.layer = 8;
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.TIME_SUB);
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                #endregion
            }

            if (objNameArr[0] == "floor")
            {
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
