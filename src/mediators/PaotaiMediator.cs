/*
 * A turret run by a numbered state machine in type. gameUpdate arms it when the player comes
 * within 1 unit and animates rising, recoil, return and lowering. A self-queuing 0.1 timer in
 * doRun handles the timed waits: aiming after 8 ticks, firing after another 8, and waiting 5 ticks
 * before lowering. The two loops pass control back and forth by changing type. Once it has
 * lowered, the turret destroys itself, so it fires exactly once.
 */
using Assets.scripts.model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// 炮台
    /// </summary>
    public class PaotaiMediator : GameBaseMediator
    {
        /// <summary>
        /// -1：准备   0：未触发状态   1：上升   2：发射子弹   3：后坐   4：复位   5：等待   6：下降   7：结束状态
        /// </summary>
        public int type;

        /// <summary>
        /// Timer countdown shared by the -1, 2 and 5 states and reset on each handoff.
        /// </summary>
        private int doNum = 8;

        /// <summary>
        /// Offsets travelled away from the rest position: px for recoil, py for height.
        /// </summary>
        private float px;
        private float py;

        private bool isLeft;

        protected override void init()
        {
            invoke(doRun, 0.1f);
        }

        /// <summary>
        /// Keeps ticking in every state but counts only in -1, 2 and 5. While type stays 0 the loop
        /// polls indefinitely.
        /// </summary>
        private void doRun(object obj)
        {
            if (type == -1)
            {
                doNum--;
                if(doNum <= 0)
                {
                    // Chooses the facing once, after the 0.8 s arming delay; the turret does not
                    // turn after that.
                    if(GamePorxy.getInstance().myPlyer != null && transform.position.x > GamePorxy.getInstance().myPlyer.transform.position.x)
                    {
                        isLeft = true;
                        transform.eulerAngles = new Vector3(0, 180, 0);
                    }else
                    {
                        isLeft = false;
                        transform.eulerAngles = new Vector3(0, 0, 0);
                    }
                    doNum = 8;
                    type = 1;
                }
            }
            if (type == 2)
            {
                doNum--;
                if (doNum <= 0)
                {
                    CreatUI.getInstance().creatObj("sounds/bb_pao", transform.parent.parent);

                    creatDaodan(new Vector3(0, 0, -90), new Vector3(0.6f, 0, 0));
                    // Leaves 5 ticks, about 0.5 s, for the wait in state 5, which starts once
                    // recoil and return have finished in gameUpdate.
                    doNum = 5;
                    type = 3;
                }
            }
            if (type == 5)
            {
                doNum--;
                if (doNum <= 0)
                {
                    type = 6;
                    // Ends the timer loop for good; the rest of the turret's life runs in
                    // gameUpdate.
                    return;
                }
            }
            invoke(doRun, 0.1f);
        }

        /// <summary>
        /// Spawns a bullet5 at speed 10 and scale 2. For a left-facing turret the y 180° flip is
        /// added to angle and the x offset is mirrored.
        /// </summary>
        public void creatDaodan(Vector3 angle, Vector3 pos)
        {
            GameObject bullet = CreatUI.getInstance().creatObj("rzItem/bullet5", this.transform.parent);
            bullet.GetComponent<Bullet3Mediator>().speed = 10f;
            bullet.transform.localScale = new Vector3(2, 2, 2);
            if (isLeft)
            {
                bullet.transform.eulerAngles = new Vector3(0, 180, 0) + angle;
                bullet.transform.localPosition = new Vector3(transform.localPosition.x - pos.x, 
                    transform.localPosition.y + pos.y, 0);

            }else
            {
                bullet.transform.eulerAngles = angle;
                bullet.transform.localPosition = new Vector3(transform.localPosition.x + pos.x,
                     transform.localPosition.y + pos.y, 0);

            }
        }


        protected override void gameUpdate()
        {
            // With no player every motion stops, while the doRun timer keeps going.
            if (GamePorxy.getInstance().myPlyer == null)
            {
                return;
            }
            if(type == 0)
            {
                // A world-space distance under 1 arms the turret.
                if ((transform.position - GamePorxy.getInstance().myPlyer.transform.position).magnitude < 1f)
                {
                    this.type = -1;
                }
            }
            if (type == 1)
            {
                // Rises at 1.5 units per second; 1.2 takes about 0.8 s.
                transform.localPosition += new Vector3(0, Time.deltaTime * 1.5f, 0);
                py += Time.deltaTime * 1.5f;
                if(py >= 1.2f)
                {
                    this.type = 2;
                }
            }
            // The ifs run in sequence, so a state set above can run again in the same frame, and a
            // height overshoot is kept in py.
            if (type == 3)
            {
                if (isLeft)
                {
                    // Recoil moves away from the facing side at 2 units per second; 0.3 takes
                    // about 0.15 s.
                    transform.localPosition += new Vector3( Time.deltaTime * 2f, 0,0);
                }else
                {
                    transform.localPosition -= new Vector3(Time.deltaTime * 2f, 0, 0);
                }
                px += Time.deltaTime * 2f;
                if (px >= 0.3f)
                {
                    this.type = 4;
                }
            }
            if (type == 4)
            {
                if (isLeft)
                {
                    transform.localPosition -= new Vector3( Time.deltaTime * 2f, 0, 0);
                }else
                {
                    transform.localPosition += new Vector3(Time.deltaTime * 2f, 0, 0);
                }
                // px may end slightly below zero, leaving a tiny offset from the start.
                px -= Time.deltaTime * 2f;
                if (px <= 0f)
                {
                    this.type = 5;
                }
            }
            if (type == 6)
            {
                transform.localPosition -= new Vector3(0, Time.deltaTime * 1.5f, 0);
                py -= Time.deltaTime * 1.5f;
                if (py <= 0f)
                {
                    this.type = 7;
                    // Type 7 is set just before the object is destroyed.
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
