/*
 * Drives a Spine-animated boss. A 0.1-second self-rescheduling tick (runEnterHandler) counts down
 * stopNum, turns the boss toward the player and then starts the next action from runTypeArr.
 * Per-frame movement for walking, charging and the entry slide runs in gameUpdate, and the
 * shooting and jumping actions run on invoke timers. Collisions with the player cost the player
 * hp, and the player's weapons lower the boss's hp. At zero hp the tick switches to an explosion
 * burst, a fade-out and a final handler that hands control to dialogue and destroys the object.
 */
using Assets.scripts.control;
using Assets.scripts.ievent;
using Assets.scripts.global;
using Assets.scripts.model;
using Assets.scripts.data;
using Spine;
using Spine.Unity;
using UnityEngine;
using Event = Spine.Event;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// Most handlers start with an isDeath check, so timers and animation callbacks that were
    /// queued before death do nothing once the boss is dying.
    /// </summary>
    public class Boss4Mediator : GameBaseMediator
    {
        /// <summary>
        /// Action codes cycled by typeIndex and dispatched in run(). With this table the loop is
        /// attack1, jump, attack2, charge, attack2, jump, charge, and then it starts over.
        /// </summary>
        private int[] runTypeArr = new int[] { 1, 4, 3, 2, 3, 4, 2 };
        /// <summary>
        /// Local-x limits used by the back-off and charge movements; whichever one the boss is
        /// heading toward ends the movement.
        /// </summary>
        public float startX;
        public float endX;
        /// <summary>
        /// Set while a back-off or charge is moving the boss in gameUpdate, and cleared when that
        /// movement reaches startX or endX.
        /// </summary>
        public bool isRun;
        /// <summary>
        /// Ticks of 0.1 s left before the next action. Each action sets it, and the count runs
        /// while the action plays out, so it covers the action plus the pause after it.
        /// </summary>
        private int stopNum;
        private SkeletonAnimation animation;
        /// <summary>
        /// Index into runTypeArr of the current action. It moves on only when stopNum reaches zero,
        /// so during the pause after an action it still names that action.
        /// </summary>
        private int typeIndex;

        /// <summary>
        /// Tied to rotation: y 0 means true and y 180 means false, as set in changeDirOKHandler and
        /// read back in backPoint and chongfeng.
        /// </summary>
        private bool isLeft = true;
        /// <summary>
        /// Base walking speed in local units per second; the charge moves at four times this value.
        /// </summary>
        private float nowSpeed = 2;
        private int hp = 60;
        private bool isDeath;
        /// <summary>
        /// Remaining explosion bursts in the death sequence, counted down once per tick.
        /// </summary>
        private int bzNum;
        /// <summary>
        /// Set after the bursts end; from then on the tick fades the skeleton out instead of
        /// running bursts.
        /// </summary>
        private bool isRemove;
        /// <summary>
        /// True while the entry slide in moveToPlayerRun is running.
        /// </summary>
        private bool isRemoveToPlayer;
        private GameObject dg;

        private float speed = 8;
        private Vector3 offSet;
        /// <summary>
        /// Plays the first frame of Appear and then freezes the skeleton after 0.05 s until
        /// startHandler re-enables it. init also sets hp to 75 and starts the tick loop.
        /// </summary>
        protected override void init()
        {
            //组件
            animation = GetComponent<SkeletonAnimation>();
            animation.state.SetAnimation(0, "Appear", false);
            invoke(stopHandler, 0.05f, null);
            hp = 75;
            invoke(runEnterHandler, 0.1f);
        }
        private void stopHandler(object obj)
        {
            animation.enabled = false;
        }
        /// <summary>
        /// Central 0.1 s tick that always reschedules itself. The fade branch is the exception: it
        /// stops once alpha reaches zero and hands off to overHandler one second later.
        /// </summary>
        private void runEnterHandler(object obj)
        {
            // Each tick takes 0.1 from the skeleton alpha, so a fully opaque boss fades over about
            // ten ticks.
            if (isRemove)
            {
                GetComponent<SkeletonAnimation>().Skeleton.A -= 0.1f;
                if (GetComponent<SkeletonAnimation>().Skeleton.A > 0)
                {
                    invoke(runEnterHandler, 0.1f);
                }
                else
                {
                    invoke(overHandler, 1);
                }
            }
            else if (isDeath)
            {
                // Death sets bzNum to 30, so the values 29 down to 0 each give a sound and five
                // explosion objects. These are placed at random offsets of x in [-1.5, 1.5] and y
                // in [0, 1.5] around the boss. On the next tick, at -1, Die plays and the fade
                // starts.
                bzNum--;
                if (bzNum >= 0)
                {
                    CreatUI.getInstance().creatObj("sounds/bb_hit", transform.parent.parent);
                    for (int i = 0; i < 5; i++)
                    {
                        float x = Random.Range(-1.5f, 1.5f);
                        float y = Random.Range(0f, 1.5f);
                        GameObject bz = CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent);
                        bz.transform.localPosition = transform.localPosition + new Vector3(x, y, 0);
                    }
                }
                else
                {
                    isRemove = true;
                    animation.state.SetAnimation(0, "Die", false);
                }
                invoke(runEnterHandler, 0.1f);
            }
            else
            {
                // While stopNum is zero this branch only reschedules the tick, so the loop
                // advances only after an action has set a count.
                if (stopNum > 0)
                {
                    stopNum--;
                    // Facing check, made ten ticks (about 1 s) before the next action. If the boss
                    // faces away from the player it plays Attack_F and flips 0.3 s later.
                    // changeDirOKHandler then resets stopNum to 20, so the countdown passes 10
                    // again and re-checks, this time without turning, about 2 s before the action.
                    if (stopNum == 10)
                    {
                        if (transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
                        {
                            if (!isLeft)
                            { //右边转左边
                                animation.state.SetAnimation(0, "Attack_F", false);
                                invoke(changeDirOKHandler, 0.3f);
                            }
                        }
                        else
                        {
                            if (isLeft)
                            {
                                //左边转右边
                                animation.state.SetAnimation(0, "Attack_F", false);
                                invoke(changeDirOKHandler, 0.3f);
                            }
                        }
                    }
                    // Wraps typeIndex back to 0 after the last entry and starts the next action.
                    if (stopNum <= 0)
                    {
                        typeIndex++;
                        if (typeIndex >= runTypeArr.Length)
                        {
                            typeIndex = 0;
                        }
                        run();
                    }
                }
                invoke(runEnterHandler, 0.1f);
            }
        }

        /// <summary>
        /// Runs after the fade. It clears the camera's isJqDownLeft flag, dispatches TALK_START,
        /// clears the player's control and left/right move flags, and then destroys the boss.
        /// </summary>
        private void overHandler(object obj)
        {
            GameObject.Find("Main Camera").GetComponent<CameraControl>().isJqDownLeft = false;
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.TALK_START);
            GamePorxy.getInstance().myPlyer.GetComponent<HeroControl>().isCtr = false;
            GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isLeftMove = false;
            GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isRightMove = false;
            Destroy(gameObject);
        }

        /// <summary>
        /// Unfreezes the animation that init paused, and schedules the entry slide for 5 s later.
        /// </summary>
        public void startHandler()
        {
            animation.enabled = true;
            invoke(moveToPlayer, 5f);
        }

        private void moveToPlayer(object obj)
        {
            isRemoveToPlayer = true;
            // (3, -4.16) minus (21.5, -4.16) is (-18.5, 0, 0). Once normalized this is a pure
            // leftward direction, whatever the boss's current position.
            offSet = new Vector3(3, -4.16f, 0) - new Vector3(21.5f, -4.16f, 0);
        }

        /// <summary>
        /// Moves left at speed 8 units per second each frame. When local x reaches 3 it snaps to
        /// (3, -4.16) and stops; starting from x 21.5 that takes about 2.3 s.
        /// </summary>
        private void moveToPlayerRun()
        {
            if (isRemoveToPlayer)
            {
                transform.localPosition += offSet.normalized * speed * Time.deltaTime;
                if (transform.localPosition.x <= 3)
                {
                    transform.localPosition = new Vector3(3, -4.16f, 0);
                    isRemoveToPlayer = false;
                }
            }
        }

        /// <summary>
        /// Scheduled 0.5 s after each jump hop; dispatches FYZHENGPING with the value 2.
        /// </summary>
        private void zhengping(object obj)
        {
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.FYZHENGPING, 2);
        }

        private void talkGoon(object obj)
        {
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.JUQING_RUN);
        }
        public void OnDestroy()
        {
        }

        /// <summary>
        /// Maps the current runTypeArr code to an action method. Codes not listed in the switch do
        /// nothing, and then no action sets stopNum.
        /// </summary>
        public void run()
        {
            if (isDeath)
            {
                return;
            }
            int type = runTypeArr[typeIndex];
            switch (type)
            {
                case 0:
                    backPoint();
                    break;
                case 1:
                    attack1();
                    break;
                case 2:
                    chongfeng();
                    break;
                case 3:
                    attack2();
                    break;
                case 4:
                    jump();
                    break;
                case 5:
                    attack3();
                    break;
            }
        }

        /// <summary>
        /// Starts the back-off walk handled by typeHandler0 and sets isLeft from the current
        /// rotation so that the walk direction matches the facing.
        /// </summary>
        private void backPoint()
        {
            if (isDeath)
            {
                return;
            }
            isRun = true;
            animation.state.SetAnimation(0, "Move_Back_", true);
            if (transform.eulerAngles.y == 0)
            { //右边转左边
                isLeft = true;
            }
            else
            {
                isLeft = false;
            }
        }
        /// <summary>
        /// Loops Attack1 and fires seven shots 0.3 s apart from 0.2 s to 2.0 s, then returns to
        /// Idle at 2.5 s.
        /// </summary>
        private void attack1()
        {
            if (isDeath)
            {
                return;
            }
            animation.state.SetAnimation(0, "Attack1", true);
            invoke(fire1, 0.2f);
            invoke(fire1, 0.5f);
            invoke(fire1, 0.8f);
            invoke(fire1, 1.1f);
            invoke(fire1, 1.4f);
            invoke(fire1, 1.7f);
            invoke(fire1, 2f);
            invoke(fireOver, 2.5f);
            // This is set straight away, so the 55 ticks (5.5 s) run alongside the firing; about 3
            // s of that is left as a pause after the Idle at 2.5 s.
            stopNum = 55;
        }

        private void fire1(object obj)
        {
            if (isDeath)
            {
                return;
            }
            CreatUI.getInstance().creatObj("sounds/bb_gun", transform.parent.parent);
            creatBullet(new Vector3(0, 0, 0), new Vector3(1.4f, 1, 0));
        }

        private void fireOver(object obj)
        {
            if (isDeath)
            {
                return;
            }
            animation.state.SetAnimation(0, "Idle", true);
        }
        /// <summary>
        /// Fires five missiles 0.2 s apart from 0.6 s to 1.4 s and goes to Idle at 1.5 s. Its 45
        /// ticks give a 4.5 s cycle.
        /// </summary>
        private void attack2()
        {
            if (isDeath)
            {
                return;
            }
            animation.state.SetAnimation(0, "Attack2", true);
            invoke(fire2, 0.6f);
            invoke(fire2, 0.8f);
            invoke(fire2, 1f);
            invoke(fire2, 1.2f);
            invoke(fire2, 1.4f);
            invoke(fireOver, 1.5f);
            stopNum = 45;
        }

        private void fire2(object obj)
        {
            if (isDeath)
            {
                return;
            }
            CreatUI.getInstance().creatObj("sounds/bb_pao", transform.parent.parent);
            creatDaodan(new Vector3(0, 0, -90), new Vector3(1.5f, 1.2f, 0));
        }

        /// <summary>
        /// Three volleys 0.7 s apart, each one playing Attack4 itself. Idle follows at 2.8 s,
        /// within a 4.5 s stopNum cycle.
        /// </summary>
        private void attack3()
        {
            if (isDeath)
            {
                return;
            }
            invoke(fire3, 0.7f);
            invoke(fire3, 1.4f);
            invoke(fire3, 2.1f);
            invoke(fireOver, 2.8f);
            stopNum = 45;
        }

        /// <summary>
        /// One volley holds three bullets at z offsets of 0, 30 and 60 degrees, all from the same
        /// point, plus one missile from a lower point.
        /// </summary>
        private void fire3(object obj)
        {
            if (isDeath)
            {
                return;
            }
            animation.state.SetAnimation(0, "Attack4", false);
            CreatUI.getInstance().creatObj("sounds/bb_gun", transform.parent.parent);
            creatBullet(new Vector3(0, 0, 0), new Vector3(1.5f, 1.5f, 0));
            creatBullet(new Vector3(0, 0, 30), new Vector3(1.5f, 1.5f, 0));
            creatBullet(new Vector3(0, 0, 60), new Vector3(1.5f, 1.5f, 0));
            CreatUI.getInstance().creatObj("sounds/bb_pao", transform.parent.parent);
            creatDaodan(new Vector3(0, 0, -90), new Vector3(2, 0.5f, 0));
        }

        /// <summary>
        /// Charge in stages. Attack_C_Type1 plays once, and its Complete callback switches to the
        /// looping Attack_C_Type2 and sets isRun, which lets typeHandler2 move the boss. stopNum is
        /// not set here; cfOverHandler sets it once the charge lands.
        /// </summary>
        private void chongfeng()
        {
            if (isDeath)
            {
                return;
            }
            TrackEntry t = animation.state.SetAnimation(0, "Attack_C_Type1", false);
            t.Complete += delegate (TrackEntry trackEntry)
            {
                if (isDeath)
                {
                    return;
                }
                animation.state.SetAnimation(0, "Attack_C_Type2", true);
                isRun = true;
                //左边
                if (transform.eulerAngles.y == 0)
                { //右边转左边
                    isLeft = true;
                }
                else
                {
                    isLeft = false;
                }
            };
        }

        /// <summary>
        /// Sets isRun and derives isLeft from rotation, the same as the charge completion callback
        /// does.
        /// </summary>
        private void cfStart(object obj)
        {
            if (isDeath)
            {
                return;
            }
            isRun = true;
            //左边
            if (transform.eulerAngles.y == 0)
            { //右边转左边
                isLeft = true;
            }
            else
            {
                isLeft = false;
            }
        }
        /// <summary>
        /// Three hops: 1500 now, 1500 at 0.7 s and a larger 2500 at 1.4 s. Idle and a 30-tick pause
        /// follow at 2.3 s.
        /// </summary>
        private void jump()
        {
            if (isDeath)
            {
                return;
            }
            jumpHandler(1500);
            invoke(jumpHandler, 0.7f, 1500);
            invoke(jumpHandler, 1.4f, 2500);
            invoke(jumpOverHandler, 2.3f);
        }
        private void jumpHandler(object obj)
        {
            if (isDeath)
            {
                return;
            }
            // The force arrives boxed through invoke's object parameter, so it must be passed as
            // an int for this cast to work. This local hides the speed field.
            int speed = (int)obj;
            animation.state.SetAnimation(0, "Attack_F", false);
            if (isLeft)
            {
                // Equal sideways and upward forces are applied in the facing direction, so each
                // hop goes up and forward on a diagonal.
                GetComponent<Rigidbody2D>().AddForce(Vector3.left * speed);
                GetComponent<Rigidbody2D>().AddForce(Vector3.up * speed);
            }
            else
            {
                GetComponent<Rigidbody2D>().AddForce(Vector3.right * speed);
                GetComponent<Rigidbody2D>().AddForce(Vector3.up * speed);
            }
            invoke(zhengping, 0.5f);
        }

        /// <summary>
        /// Ends the jump and sets 30 ticks (3 s) before the next action.
        /// </summary>
        private void jumpOverHandler(object obj)
        {
            if (isDeath)
            {
                return;
            }
            animation.state.SetAnimation(0, "Idle", false);
            stopNum = 30;
        }

        /// <summary>
        /// Spawns bullet1 beside the boss. pos is an offset whose x is mirrored by the facing while
        /// y is always added. The angle is added to the base rotation: y 180 when facing left, none
        /// when facing right.
        /// </summary>
        public void creatBullet(Vector3 angle, Vector3 pos)
        {
            GameObject bullet = CreatUI.getInstance().creatObj("rzItem/bullet1", transform.parent);
            bullet.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            bullet.GetComponent<BulletMediator>().isLeft = isLeft;
            if (isLeft)
            {
                bullet.transform.eulerAngles = new Vector3(0, 180, 0) + angle;
                // Example: with the boss at (10, -4) facing left and pos (1.4, 1), the bullet
                // appears at (8.6, -3, 0).
                bullet.transform.localPosition = new Vector3(transform.localPosition.x - pos.x, transform.localPosition.y + pos.y, 0);
            }
            else
            {
                bullet.transform.eulerAngles = angle;
                bullet.transform.localPosition = new Vector3(transform.localPosition.x + pos.x, transform.localPosition.y + pos.y, 0);
            }
        }

        /// <summary>
        /// Same placement rules as creatBullet, but for the bullet5 missile at scale 2 and speed
        /// 10. The local dg hides the field of the same name.
        /// </summary>
        public void creatDaodan(Vector3 angle, Vector3 pos)
        {
            GameObject dg = CreatUI.getInstance().creatObj("rzItem/bullet5", transform.parent);
            dg.GetComponent<Bullet3Mediator>().speed = 10;
            dg.transform.localScale = new Vector3(2f, 2f, 2f);
            if (isLeft)
            {
                dg.transform.eulerAngles = new Vector3(0, 180, 0) + angle;
                dg.transform.localPosition = new Vector3(transform.localPosition.x - pos.x, transform.localPosition.y + pos.y, 0);
            }
            else
            {
                dg.transform.eulerAngles = angle;
                dg.transform.localPosition = new Vector3(transform.localPosition.x + pos.x, transform.localPosition.y + pos.y, 0);
            }
        }
        /// <summary>
        /// Per-frame work that stops entirely once the boss is dying. Each type handler checks the
        /// current code for itself, so at most one of them moves the boss.
        /// </summary>
        protected override void gameUpdate()
        {
            if (isDeath)
            {
                return;
            }
            moveToPlayerRun();
            if (isRun)
            {
                typeHandler0();
                typeHandler2();
            }
        }

        /// <summary>
        /// Back-off for code 0: moves away from the facing direction at nowSpeed until the far
        /// limit is reached, then goes to Idle with a 15-tick pause.
        /// </summary>
        private void typeHandler0()
        {
            if (runTypeArr[typeIndex] == 0)
            {
                //有跑动后退
                if (isLeft)
                {
                    transform.localPosition += new Vector3(nowSpeed * Time.deltaTime, 0, 0);
                    if (transform.localPosition.x >= endX)
                    {
                        isRun = false;
                        stopNum = 15;
                        animation.state.SetAnimation(0, "Idle", true);
                    }
                }
                else
                {
                    transform.localPosition -= new Vector3(nowSpeed * Time.deltaTime, 0, 0);
                    if (transform.localPosition.x <= startX)
                    {
                        isRun = false;
                        stopNum = 15;
                        animation.state.SetAnimation(0, "Idle", true);
                    }
                }
            }
        }

        /// <summary>
        /// Charge for code 2: moves in the facing direction at 4 × nowSpeed (8 units/s) until it
        /// reaches startX or endX.
        /// </summary>
        private void typeHandler2()
        {
            if (runTypeArr[typeIndex] == 2)
            {
                if (isLeft)
                {
                    transform.localPosition -= new Vector3(nowSpeed * 4 * Time.deltaTime, 0, 0);
                    if (transform.localPosition.x <= startX)
                    {
                        isRun = false;
                        // On landing it dispatches ZHENGPING3 with 2, plays the Attack_C_Type3
                        // finisher, and leaves the pause to cfOverHandler 2 s later.
                        Dispatcher.getInstance().dispatchEvent(GlobalEvent.ZHENGPING3, 2);
                        animation.state.SetAnimation(0, "Attack_C_Type3", false);
                        invoke(cfOverHandler, 2f);
                    }
                }
                else
                {
                    transform.localPosition += new Vector3(nowSpeed * 4 * Time.deltaTime, 0, 0);
                    if (transform.localPosition.x >= endX)
                    {
                        isRun = false;
                        Dispatcher.getInstance().dispatchEvent(GlobalEvent.ZHENGPING3, 2);
                        animation.state.SetAnimation(0, "Attack_C_Type3", false);
                        invoke(cfOverHandler, 2f);
                    }
                }
            }
        }

        /// <summary>
        /// Ends a charge with Idle and a 20-tick pause before the next action.
        /// </summary>
        private void cfOverHandler(object obj)
        {
            if (isDeath)
            {
                return;
            }
            animation.state.SetAnimation(0, "Idle", true);
            stopNum = 20;
        }

        private void changeDirHandler(object obj)
        {
            if (isDeath)
            {
                return;
            }
            animation.state.SetAnimation(0, "Attack_F", false);
            invoke(changeDirOKHandler, 0.3f);
        }

        /// <summary>
        /// Completes a turn by flipping both the rotation and isLeft together; the stopNum reset
        /// here is what causes the second facing check.
        /// </summary>
        private void changeDirOKHandler(object obj)
        {
            if (isDeath)
            {
                return;
            }
            animation.state.SetAnimation(0, "Idle", true);
            if (isLeft)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
                isLeft = false;
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
                isLeft = true;
            }
            stopNum = 20;
        }
        /**
         * 碰撞
         * */
        protected void OnCollisionEnter2D(Collision2D coll)
        {
            if (isDeath)
            {
                return;
            }
            // Contact with the player costs 2 hp during charge or jump actions and 1 otherwise.
            // Because typeIndex keeps its value during the pause, touching the boss after a charge
            // still costs 2.
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                if (runTypeArr[typeIndex] == 2 || runTypeArr[typeIndex] == 4)
                {
                    GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(2);
                }
                else
                {
                    GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
                }
            }
            // The hit source is taken from the collider name before the first underscore. A name
            // with no underscore is compared whole, and names matching none of the three prefixes
            // are ignored.
            string collName = coll.gameObject.name;
            string[] strArr = collName.Split('_');
            string second = strArr[0];
            if (second == "dg" || second == "kuwu" || second == "jnp")
            {
                if (second == "dg")
                {
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                    // A strike counts only when the player's y rotation differs from the boss's,
                    // so the two must face opposite ways, and not during a down attack; otherwise
                    // it is ignored.
                    if (GamePorxy.getInstance().myPlyer.transform.eulerAngles.y != transform.eulerAngles.y && !GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isDownAttack)
                    {
                        hp--;
                    }
                }
                else if (second == "kuwu")
                {
                    // The kuwu object is removed on every hit, but it only costs hp when its y
                    // rotation differs from the boss's.
                    coll.gameObject.GetComponent<KuwuMediator>().remove(null);
                    if (coll.transform.eulerAngles.y != transform.eulerAngles.y)
                    {
                        hp--;
                    }
                }
                else if (second == "jnp")
                {
                    // A jnp hit subtracts far more than the 75 hp set in init, so one hit always
                    // kills.
                    hp -= 1000;
                }
                // This is checked after every recognised hit, even one that did no damage, but it
                // can only pass once hp has reached zero.
                if (hp <= 0)
                {
                    CreatUI.getInstance().creatObj("sounds/bb_ding", transform.parent.parent);
                    CreatUI.getInstance().creatScene("music/ws").transform.parent = transform.parent.parent;
                    // Gravity is turned off and the collider made a trigger so the corpse stays in
                    // place during the bursts. Time runs at 0.4 speed until removeTimeScale is
                    // invoked after 1 s, and isDeath switches the tick to the death branch.
                    GetComponent<Rigidbody2D>().gravityScale = 0;
                    GetComponent<BoxCollider2D>().isTrigger = true;
                    Time.timeScale = 0.4f;
                    invoke(removeTimeScale, 1f);
                    bzNum = 30;
                    isDeath = true;
                }
                else
                {
                    GameObject hitObj = CreatUI.getInstance().creatObj("rzItem/hitObj", transform.parent);
                    // The hit effect is placed on the side facing the player: (-1, +1) from the
                    // boss when the player is to its left, and (+1, +1) otherwise.
                    if (transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
                    {
                        hitObj.transform.localPosition = transform.localPosition - new Vector3(1, -1, 0);
                    }
                    else
                    {
                        hitObj.transform.localPosition = transform.localPosition + new Vector3(1, 1, 0);
                    }
                    if (second == "dg")
                    {
                        if (GamePorxy.getInstance().myPlyer.transform.eulerAngles.y != transform.eulerAngles.y && !GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isDownAttack)
                        {
                            // The red tint uses the same conditions as the hp loss above, so only
                            // hits that did damage flash. bossHurtBackHandler clears the tint 0.1
                            // s later.
                            GetComponent<SkeletonAnimation>().Skeleton.R = 1;
                            GetComponent<SkeletonAnimation>().Skeleton.G = 0.5f;
                            GetComponent<SkeletonAnimation>().Skeleton.B = 0.5f;
                            invoke(bossHurtBackHandler, 0.1f);
                        }
                    }
                    else if (second == "kuwu")
                    {
                        if (coll.transform.eulerAngles.y != transform.eulerAngles.y)
                        {
                            GetComponent<SkeletonAnimation>().Skeleton.R = 1;
                            GetComponent<SkeletonAnimation>().Skeleton.G = 0.5f;
                            GetComponent<SkeletonAnimation>().Skeleton.B = 0.5f;
                            invoke(bossHurtBackHandler, 0.1f);
                        }
                    }
                }


            }
        }

        /// <summary>
        /// Sets R, G and B back to full, undoing the red hit tint.
        /// </summary>
        private void bossHurtBackHandler(object obj)
        {
            GetComponent<SkeletonAnimation>().Skeleton.R = 1;
            GetComponent<SkeletonAnimation>().Skeleton.G = 1;
            GetComponent<SkeletonAnimation>().Skeleton.B = 1;
        }

        /// <summary>
        /// Restores normal game speed after the slow motion at death.
        /// </summary>
        private void removeTimeScale(object obj)
        {
            Time.timeScale = 1f;
        }
    }
}
