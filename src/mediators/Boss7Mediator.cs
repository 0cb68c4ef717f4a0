/*
 * Drives a Spine-animated boss enemy through appear, attack, death and removal, mostly from one
 * timer loop instead of per-frame logic. init freezes the Appear animation and starts
 * runEnterHandler, which re-queues itself every 0.1 s and acts on whichever state is set: isRemove
 * fades the boss out, isDeath spawns death bursts, and otherwise stopNum counts down to the next
 * attack chosen by typeIndex. Global events with a matching bossId wake and start the boss, and
 * QZ_DEATH or enough hits switch it to the death path. gameUpdate only moves it while a charge has
 * isRun set, and moveStop or jumpOverHandler re-arm the stopNum countdown that starts the next
 * attack.
 */
using Assets.scripts.control;
using Assets.scripts.ievent;
using Assets.scripts.@global;
using Assets.scripts.model;
using Spine;
using Spine.Unity;
using System;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class Boss7Mediator : GameBaseMediator
    {
        protected override void init()
        {
            // Plays Appear once, then stopHandler disables the SkeletonAnimation 0.075 s later so
            // the boss holds an early frame until startHandler turns it back on. hp is set to 20
            // here, replacing the field's 60, and the 0.1 s runEnterHandler loop begins.
            animation = base.GetComponent<SkeletonAnimation>();
            animation.state.SetAnimation(0, "Appear", false);
            invoke(stopHandler, 0.075f);
            hp = 20;
            invoke(runEnterHandler, 0.1f);
            Dispatcher.getInstance().addEventListener(GlobalEvent.BOSS_SHOW, bossShowHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.BOSS_RUN, bossRunHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.QZ_DEATH, qzBossDeath);
        }

        /// <summary>
        /// Kills the boss from outside without the BOSS_DEATH dispatch or sounds of a hit kill; the
        /// isDeath guard keeps repeated events from resetting bzNum.
        /// </summary>
        public void qzBossDeath(GEvent evt)
        {
            if (isDeath == true)
            {
                return;
            }
            // Cycles the body through Sleep and WakeUp, drops gravity to 0 and turns the collider
            // into a trigger, so the body stops falling and no longer collides with solid objects
            // during the death bursts.
            base.GetComponent<Rigidbody2D>().Sleep();
            base.GetComponent<Rigidbody2D>().WakeUp();
            base.GetComponent<Rigidbody2D>().gravityScale = 0;
            base.GetComponent<BoxCollider2D>().isTrigger = true;
            isDeath = true;
            bzNum = 30;
        }

        public void OnDestroy()
        {
            // Removes all three listeners added in init, so events sent after Destroy do not reach
            // this component.
            Dispatcher.getInstance().removeEventListener(GlobalEvent.BOSS_SHOW, bossShowHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.QZ_DEATH, qzBossDeath);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.BOSS_RUN, bossRunHandler);
        }

        private void bossShowHandler(GEvent evt)
        {
            // evt.data must hold a boxed int; events for other bosses are ignored, so several
            // bosses can share the same global events.
            if (bossId != (int)evt.data)
            {
                return;
            }
            startHandler();
        }

        private void bossRunHandler(GEvent evt)
        {
            if (bossId != (int)evt.data)
            {
                return;
            }
            invoke(run, 1f);
        }

        /// <summary>
        /// Pausing the SkeletonAnimation component freezes the pose; the animation state keeps its
        /// current track.
        /// </summary>
        private void stopHandler(object obj)
        {
            animation.enabled = false;
        }

        /// <summary>
        /// Single timer loop that every branch re-queues, which stops only when overHandler
        /// destroys the object. Priority is isRemove, then isDeath, then the live countdown.
        /// </summary>
        private void runEnterHandler(object obj)
        {
            if (isRemove == true)
            {
                // Alpha drops by 0.1 per 0.1 s tick, so from full opacity it takes about 10 ticks
                // (1 s) to reach 0, and overHandler follows 1 s later.
                base.GetComponent<SkeletonAnimation>().Skeleton.A -= 0.1f;
                if (base.GetComponent<SkeletonAnimation>().Skeleton.A > 0)
                {
                    invoke(runEnterHandler, 0.1f);
                    return;
                }
                invoke(overHandler, 1f);
                return;
            }
            else if (isDeath == true)
            {
                // bzNum starts at 30, so ticks with values 29 down to 0 give 30 bursts of one
                // sound and five death objects over about 3 s; when it reaches -1 the Die
                // animation plays and the fade branch takes over.
                bzNum--;
                if (bzNum >= 0)
                {
                    CreatUI.getInstance().creatObj("sounds/bb_hit", base.transform.parent.parent);
                    for (int i = 0; i < 5; i++)
                    {
                        // Offsets keep each death object within 1.5 units left or right of the
                        // boss and up to 1.5 units above it.
                        float offsetX = UnityEngine.Random.Range(-1.5f, 1.5f);
                        float offsetY = UnityEngine.Random.Range(0, 1.5f);
                        GameObject deathObj = CreatUI.getInstance().creatObj("rzItem/m_deathObj", base.transform.parent);
                        deathObj.transform.localPosition = base.transform.localPosition + new Vector3(offsetX, offsetY, 0);
                    }
                }
                else
                {
                    isRemove = true;
                    animation.state.SetAnimation(0, "Die", false);
                }
                invoke(runEnterHandler, 0.1f);
                return;
            }
            else
            {
                // stopNum is set to 10 after an attack, so with 0.1 s ticks the boss turns to face
                // the player after about 0.5 s and starts the next attack after about 1 s.
                if (stopNum > 0)
                {
                    stopNum--;
                    if (stopNum == 5)
                    {
                        // Boss at or right of the player should face left, so it flips only when
                        // isLeft disagrees; changeDirOKHandler toggles the facing rather than
                        // setting it.
                        if (base.transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
                        {
                            if (isLeft == false)
                            {
                                changeDirOKHandler(null);
                            }
                        }
                        else if (isLeft == true)
                        {
                            changeDirOKHandler(null);
                        }
                    }
                    if (stopNum <= 0)
                    {
                        // The integer form of Random.Range excludes the upper bound, giving 0 or 1
                        // (charge) or 2 (jump).
                        typeIndex = UnityEngine.Random.Range(0, 3);
                        run(null);
                    }
                }
                invoke(runEnterHandler, 0.1f);
                return;
            }
        }

        /// <summary>
        /// On map 620 the kill hands over to a talk sequence: TALK_START is sent and the player's
        /// control and left/right movement flags are cleared before the boss is destroyed.
        /// </summary>
        private void overHandler(object obj)
        {
            if (GamePorxy.getInstance().mapId == 620)
            {
                GameObject.Find("Main Camera").GetComponent<CameraControl>().isJqDownLeft = false;
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.TALK_START);
                GamePorxy.getInstance().myPlyer.GetComponent<HeroControl>().isCtr = false;
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isLeftMove = false;
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isRightMove = false;
            }
            Destroy(gameObject);
        }

        /// <summary>
        /// Called on BOSS_SHOW: resumes the animation, sets gravity to 3 after 0.1 s, and sends
        /// FYZHENGPING after 0.4 s.
        /// </summary>
        public void startHandler()
        {
            animation.enabled = true;
            invoke(addZL, 0.1f);
            invoke(zhengping, 0.4f);
        }

        private void addZL(object obj)
        {
            base.GetComponent<Rigidbody2D>().gravityScale = 3;
        }

        private void zhengping(object obj)
        {
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.FYZHENGPING, 2);
        }

        private void talkGoon(object obj)
        {
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.JUQING_RUN);
        }

        /// <summary>
        /// Entry point for an attack, reached from bossRunHandler after 1 s and from the stopNum
        /// countdown; typeIndex 0 and 1 both charge and 2 jumps.
        /// </summary>
        public void run(object obj = null)
        {
            if (isDeath == true)
            {
                return;
            }
            if (typeIndex == 0)
            {
                chongfeng();
                return;
            }
            if (typeIndex == 1)
            {
                chongfeng();
                return;
            }
            if (typeIndex == 2)
            {
                jump();
                return;
            }
            if (typeIndex != 3)
            {
                return;
            }
            Debug.Log("typeIndex == 3!!!!!!!");
        }

        private void chongfeng()
        {
            if (isDeath == true)
            {
                return;
            }
            cfStart(null);
        }

        /// <summary>
        /// Sets isLeft from the current yaw (0 means facing left, matching changeDirOKHandler) so
        /// gameUpdate moves the boss the way it faces; moveStop ends the charge after 0.5 s.
        /// </summary>
        private void cfStart(object obj = null)
        {
            if (isDeath == true)
            {
                return;
            }
            isRun = true;
            animation.state.SetAnimation(0, "Move", true);
            if (base.transform.eulerAngles.y == 0)
            {
                isLeft = true;
            }
            else
            {
                isLeft = false;
            }
            invoke(moveStop, 0.5f);
        }

        private void jump()
        {
            if (isDeath == true)
            {
                return;
            }
            // Attack_Jump2 follows only when the first clip completes and the boss is still alive.
            animation.state.SetAnimation(0, "Attack_Jump1", false).Complete += delegate (TrackEntry a)
            {
                if (isDeath == true)
                {
                    return;
                }
                animation.state.SetAnimation(0, "Attack_Jump2", false);
            };
            // Uses the stored isLeft as is; both forces are 1000 units, giving a diagonal jump
            // that gravity (scale 3 after startHandler) brings down.
            if (this.isLeft)
            {
                base.GetComponent<Rigidbody2D>().AddForce(Vector3.left * 1000f);
                base.GetComponent<Rigidbody2D>().AddForce(Vector3.up * 1000f);
            }
            else
            {
                base.GetComponent<Rigidbody2D>().AddForce(Vector3.right * 1000f);
                base.GetComponent<Rigidbody2D>().AddForce(Vector3.up * 1000f);
            }
            invoke(jumpOverHandler, 0.3f);
            invoke(zhengping, 0.5f);
        }

        /// <summary>
        /// Ends the jump after 0.3 s and restarts the 10-tick countdown to the next attack.
        /// </summary>
        private void jumpOverHandler(object obj)
        {
            if (isDeath == true)
            {
                return;
            }
            animation.state.SetAnimation(0, "Idle", false);
            stopNum = 10;
        }

        /// <summary>
        /// Facing left adds a 180° yaw and mirrors the x offset: with pos (2, 1) and the boss at
        /// local x 5, the bullet spawns at x 3, y + 1, and it takes the boss's isLeft.
        /// </summary>
        public void creatBullet(Vector3 angle, Vector3 pos)
        {
            GameObject bullet = CreatUI.getInstance().creatObj("rzItem/bullet2", base.transform.parent);
            bullet.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            bullet.GetComponent<Bullet2Mediator>().isLeft = isLeft;
            if (isLeft)
            {
                bullet.transform.eulerAngles = new Vector3(0, 180, 0) + angle;
                bullet.transform.localPosition = new Vector3(base.transform.localPosition.x - pos.x, base.transform.localPosition.y + pos.y, 0);
                return;
            }
            bullet.transform.eulerAngles = angle;
            bullet.transform.localPosition = new Vector3(base.transform.localPosition.x + pos.x, base.transform.localPosition.y + pos.y, 0);
        }

        /// <summary>
        /// Same placement rule as creatBullet, but spawns rzItem/bullet3 at scale 2 and sets no
        /// isLeft on it.
        /// </summary>
        public void creatDaodan(Vector3 angle, Vector3 pos)
        {
            GameObject daodan = CreatUI.getInstance().creatObj("rzItem/bullet3", base.transform.parent);
            daodan.transform.localScale = new Vector3(2, 2, 2);
            if (isLeft)
            {
                daodan.transform.eulerAngles = new Vector3(0, 180, 0) + angle;
                daodan.transform.localPosition = new Vector3(base.transform.localPosition.x - pos.x, base.transform.localPosition.y + pos.y, 0);
                return;
            }
            daodan.transform.eulerAngles = angle;
            daodan.transform.localPosition = new Vector3(base.transform.localPosition.x + pos.x, base.transform.localPosition.y + pos.y, 0);
        }

        protected override void gameUpdate()
        {
            if (isDeath == true)
            {
                return;
            }
            if (isRun == true)
            {
                typeHandler2();
            }
        }

        /// <summary>
        /// Only charge types (typeIndex below 2) move. At nowSpeed 2 the speed is 7 local units per
        /// second, so the 0.5 s charge covers about 3.5 units.
        /// </summary>
        private void typeHandler2()
        {
            if (typeIndex < 2)
            {
                if (isLeft == true)
                {
                    base.transform.localPosition -= new Vector3(nowSpeed * 3.5f * Time.deltaTime, 0, 0);
                    return;
                }
                base.transform.localPosition += new Vector3(nowSpeed * 3.5f * Time.deltaTime, 0, 0);
            }
        }

        /// <summary>
        /// Ends the charge: isRun stops the movement in gameUpdate, Attack_F plays, a beam spawns
        /// 0.1 s later, and stopNum re-arms the countdown.
        /// </summary>
        private void moveStop(object obj)
        {
            if (isDeath == true)
            {
                return;
            }
            isRun = false;
            animation.state.SetAnimation(0, "Attack_F", false);
            invoke(creatJG, 0.1f);
            stopNum = 10;
        }

        private void creatJG(object obj)
        {
            if (isDeath == true)
            {
                return;
            }
            CreatUI.getInstance().creatObj("sounds/bb_jg", base.transform.parent.parent);
            GameObject beam = CreatUI.getInstance().creatObj("rzItem/bullet7", base.transform.parent);
            // The beam spawns 0.7 units ahead and 1 unit up on the facing side, rotated 90° about
            // z when facing left and 270° when facing right.
            if (this.isLeft)
            {
                beam.transform.localPosition = base.transform.localPosition + new Vector3(-0.7f, 1, 0);
                beam.transform.eulerAngles = new Vector3(0, 0, 90);
                return;
            }
            beam.transform.localPosition = base.transform.localPosition + new Vector3(0.7f, 1, 0);
            beam.transform.eulerAngles = new Vector3(0, 0, 270);
        }

        /// <summary>
        /// Chains Idle, Attack_F after 0.3 s, then a facing flip through changeDirOKHandler after
        /// another 0.3 s.
        /// </summary>
        private void cfOverHandler(object obj)
        {
            if (isDeath == true)
            {
                return;
            }
            animation.state.SetAnimation(0, "Idle", true);
            invoke(changeDirHandler, 0.3f);
        }

        private void changeDirHandler(object obj)
        {
            if (isDeath == true)
            {
                return;
            }
            animation.state.SetAnimation(0, "Attack_F", false);
            invoke(changeDirOKHandler, 0.3f);
        }

        /// <summary>
        /// Toggles facing and keeps isLeft in step with the yaw: isLeft true goes with yaw 0 and
        /// false with yaw 180.
        /// </summary>
        private void changeDirOKHandler(object obj = null)
        {
            if (isDeath == true)
            {
                return;
            }
            animation.state.SetAnimation(0, "Idle", true);
            if (this.isLeft)
            {
                base.transform.eulerAngles = new Vector3(0, 180, 0);
                isLeft = false;
                return;
            }
            base.transform.eulerAngles = new Vector3(0, 0, 0);
            isLeft = true;
        }

        protected void OnCollisionEnter2D(Collision2D coll)
        {
            if (isDeath == true)
            {
                return;
            }
            // Touching the player always costs the player 2 hp, whether or not the other object
            // also counts as a hit.
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(2);
            }
            // Only the text before the first underscore in the object's name decides the hit type;
            // a name without an underscore is compared whole.
            string[] parts = coll.gameObject.name.Split('_');
            if (parts[0] == "dg" || parts[0] == "kuwu" || parts[0] == "jnp")
            {
                // A dg hit always sends ACTION_ATTACK_BACK but lowers hp only on a down attack, so
                // the 20 hp from init needs 20 down attacks.
                if (parts[0] == "dg")
                {
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                    if (GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isDownAttack == true)
                    {
                        hp--;
                    }
                }
                else if (parts[0] == "kuwu")
                {
                    // A kuwu hit removes that object without lowering hp, but it still reaches the
                    // hp check and spawns a hit effect.
                    coll.gameObject.GetComponent<KuwuMediator>().remove(null);
                }
                else if (parts[0] == "jnp")
                {
                    // Subtracting 1000 kills the boss in one hit from any hp set in this class.
                    hp -= 1000;
                }
                if (hp <= 0)
                {
                    CreatUI.getInstance().creatObj("sounds/bb_ding", base.transform.parent.parent);
                    // On map 620 the kill starts a music scene and slows time to 0.4 until
                    // removeTimeScale restores it.
                    if (GamePorxy.getInstance().mapId == 620)
                    {
                        GameObject music = CreatUI.getInstance().creatScene("music/ws");
                        music.transform.parent = base.transform.parent.parent;
                        Time.timeScale = 0.4f;
                        invoke(removeTimeScale, 1f);
                    }
                    base.GetComponent<Rigidbody2D>().Sleep();
                    base.GetComponent<Rigidbody2D>().WakeUp();
                    base.GetComponent<Rigidbody2D>().gravityScale = 0;
                    base.GetComponent<BoxCollider2D>().isTrigger = true;
                    // isDeath and bzNum = 30 hand control to the death branch of the already
                    // running runEnterHandler loop.
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.BOSS_DEATH);
                    isDeath = true;
                    bzNum = 30;
                    return;
                }
                GameObject hitObj = CreatUI.getInstance().creatObj("rzItem/hitObj", base.transform.parent);
                // The hit effect appears 1 unit up on the player's side: for a boss right of the
                // player the offset is (-1, +1), otherwise (+1, +1).
                if (base.transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
                {
                    hitObj.transform.localPosition = base.transform.localPosition - new Vector3(1f, -1f, 0);
                }
                else
                {
                    hitObj.transform.localPosition = base.transform.localPosition + new Vector3(1f, 1f, 0);
                }
                if (parts[0] == "dg" && GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isDownAttack == true)
                {
                    // A down attack tints the boss red-pink (1, 0.5, 0.5) for 0.1 s before
                    // bossHurtBackHandler resets it to white.
                    base.GetComponent<SkeletonAnimation>().Skeleton.R = 1;
                    base.GetComponent<SkeletonAnimation>().Skeleton.G = 0.5f;
                    base.GetComponent<SkeletonAnimation>().Skeleton.B = 0.5f;
                    invoke(bossHurtBackHandler, 0.1f);
                }
            }
        }

        private void bossHurtBackHandler(object obj)
        {
            base.GetComponent<SkeletonAnimation>().Skeleton.R = 1;
            base.GetComponent<SkeletonAnimation>().Skeleton.G = 1;
            base.GetComponent<SkeletonAnimation>().Skeleton.B = 1;
        }

        private void removeTimeScale(object obj)
        {
            Time.timeScale = 1;
        }

        /// <summary>
        /// Countdown in 0.1 s runEnterHandler ticks to the next attack; 0 means no countdown is
        /// running.
        /// </summary>
        private int stopNum;

        private SkeletonAnimation animation;

        /// <summary>
        /// Current attack: 0 or 1 charge, 2 jump.
        /// </summary>
        private int typeIndex;

        private bool isDeath;

        /// <summary>
        /// Remaining death-burst ticks, set to 30 when the boss dies.
        /// </summary>
        private int bzNum;

        /// <summary>
        /// Starts true to match the initial yaw of 0.
        /// </summary>
        private bool isLeft = true;

        private bool isRemove;

        public bool isRun;

        private float nowSpeed = 2f;

        /// <summary>
        /// init sets this to 20.
        /// </summary>
        private int hp = 60;

        /// <summary>
        /// Compared with the int in BOSS_SHOW and BOSS_RUN event data.
        /// </summary>
        public int bossId;

        private GameObject dg;
    }
}
