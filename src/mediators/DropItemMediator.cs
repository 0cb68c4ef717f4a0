/*
 * Animates a dropped collectible: it first flies away from the player for 0.15 seconds, then homes
 * in on the player and applies its reward on arrival. The reward kind comes from type and is added
 * to the shared heroVO, with an event dispatched so listeners can refresh, after which the object
 * destroys itself. Both phases read myPlyer, so the player must exist while an item is alive.
 */
using Assets.scripts.ievent;
using Assets.scripts.global;
using UnityEngine;
using Assets.scripts.model;
using System;

namespace Assets.scripts.mediators
{
    public class DropItemMediator : GameBaseMediator
    {
        /// <summary>
        /// Speed in units per second, used for both the scatter and the homing phase.
        /// </summary>
        private float nowSpeed = 15;
        public int money = 1;
        public int type = 0;  //0是钱  1 hp  2 mp
        private bool isLeft = false;
        private float footNum;
        private bool isBack = false;
        private Vector3 tar;
        private float gyY;
        protected override void init()
        {
            if (transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
            {
                isLeft = false;
            }
            else
            {
                isLeft = true;
            }
            footNum = 0.15f;
            // This uses the integer overload, so the vertical drift is a whole number from -15 to
            // 14 units per second.
            gyY = UnityEngine.Random.Range(-15, 15);
        }

        protected override void gameUpdate()
        {
            // At 15 units per second, the 0.15 s scatter moves about 2.25 units sideways. The
            // frame that uses up footNum also switches to homing, so homing begins in that same
            // frame.
            if (footNum > 0)
            {
                footNum -= Time.deltaTime;
                if (isLeft)
                {
                    transform.position -= new Vector3(nowSpeed * Time.deltaTime, gyY * Time.deltaTime, 0);
                }
                else
                {
                    transform.position += new Vector3(nowSpeed * Time.deltaTime, gyY * Time.deltaTime, 0);
                }
                if (footNum <= 0)
                {
                    isBack = true;
                }
            }
            if (isBack)
            {
                //目标
                tar = GamePorxy.getInstance().myPlyer.transform.position + new Vector3(0, 0.3f, 0);
                Vector3 dir = tar - transform.position;
                transform.position += dir.normalized * nowSpeed * Time.deltaTime;
                // The item is collected within 0.5 units of a point 0.3 above the player. A type
                // other than 0, 1 or 2 is destroyed without any effect.
                if (Vector3.Distance(tar, transform.position) < 0.5f)
                {
                    isBack = false;
                    switch (type)
                    {
                        case 0:
                            GamePorxy.getInstance().heroVO.money += money;
                            Dispatcher.getInstance().dispatchEvent(GlobalEvent.CHANGE_MONEY);
                            break;
                        case 1:
                            // The sound is parented to the grandparent rather than to the item,
                            // which is destroyed right after.
                            CreatUI.getInstance().creatObj("sounds/bb_hpAndMp", transform.parent.parent);
                            GamePorxy.getInstance().heroVO.hp++;
                            if (GamePorxy.getInstance().heroVO.hp > GamePorxy.getInstance().heroVO.maxHp)
                            {
                                GamePorxy.getInstance().heroVO.hp = GamePorxy.getInstance().heroVO.maxHp;
                            }
                            Dispatcher.getInstance().dispatchEvent(GlobalEvent.CHANGE_HP);
                            break;
                        case 2:
                            CreatUI.getInstance().creatObj("sounds/bb_hpAndMp", transform.parent.parent);
                            GamePorxy.getInstance().heroVO.mp++;
                            if (GamePorxy.getInstance().heroVO.mp > GamePorxy.getInstance().heroVO.maxMp)
                            {
                                GamePorxy.getInstance().heroVO.mp = GamePorxy.getInstance().heroVO.maxMp;
                            }
                            Dispatcher.getInstance().dispatchEvent(GlobalEvent.CHANGE_MP);
                            break;
                    }
                    Destroy(gameObject);
                }
            }
        }
    }
}
