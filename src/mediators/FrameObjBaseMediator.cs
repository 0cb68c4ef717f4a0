/*
 * Runs the per-frame behaviour of a 2D enemy: patrolling, detecting and chasing the player,
 * walking home, attacking, being pushed by a curtain, teleporting with a fade, and taking damage.
 * Each behaviour method is one Time.deltaTime-scaled step and is protected, so a derived class
 * picks which steps to call each frame. The steps share flags: vigilance writes isFind and isMove,
 * which the movement methods read, and attackDistance sets isAttack and inAttackFW, which freeze
 * movement until attackCDTimeHandler clears isAttack. Damage arrives through OnCollisionEnter2D
 * into subHp, which either flashes the sprite until hurtBack or spawns drops and effects and
 * destroys the object. Bosses instead slow time and defer that cleanup to removeTimeScale. init
 * must run before any step, since playAnimator and the steps rely on the animator and startPos it
 * sets.
 */
using AmplifyMotion;
using Assets.scripts.ievent;
using Assets.scripts.@global;
using Assets.scripts.model;
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Assets.scripts.mediators
{
    /// <summary>
    /// Most behaviour methods begin with early returns on death, attack, hurt and curtain flags, so
    /// at most one kind of movement acts in a frame. cf is the only mover that runs while isCF is
    /// set.
    /// </summary>
    public class FrameObjBaseMediator : GameBaseMediator
    {
        /// <summary>
        /// Assigned in init. playAnimator dereferences it, so no animation call can come before
        /// init.
        /// </summary>
        protected Animator animator;
        /// <summary>
        /// 移动范围x1
        /// </summary>
        public float startX;
        /// <summary>
        /// 移动范围x2
        /// </summary>
        public float endX;
        /// <summary>
        /// 移动速度
        /// </summary>
        public float findSpeed = 2;
        /// <summary>
        /// 巡逻速度
        /// </summary>
        public float patrolSpeed = 2;
        /// <summary>
        /// 警戒范围
        /// </summary>
        public float findDistance = 10;
        /// <summary>
        /// 攻击CD
        /// </summary>
        public float attackCD = 1.5f;
        /// <summary>
        /// 掉落物最少个数
        /// </summary>
        public int dropMin = 5;
        /// <summary>
        /// 掉落物最多个数
        /// </summary>
        public int dropMax = 10;
        /// <summary>
        /// 普工血量
        /// </summary>
        public int hp = 10;
        /// <summary>
        /// 敌人攻击力
        /// </summary>
        public int hurt = 1;
        /// <summary>
        /// 怪物进入攻击范围
        /// </summary>
        public float attackFW = 1.5f;
        /// <summary>
        /// 怪物攻击延迟
        /// </summary>
        public float attackYC = 0.5f;
        //普工类型
        protected int type = 0;
        //是否警戒到玩家
        protected bool isFind = false;
        //无视距离移动
        protected bool isMove = false;
        //攻击
        protected bool isAttack = false;
        public int attackType;
        //死亡
        public bool isDeath = false;
        //受伤
        public bool isHurt = false;
        /// <summary>
        /// Local position captured in init. feiFind lerps back to it when the player is not found,
        /// and findMove walks back to its x.
        /// </summary>
        protected Vector3 startPos;
        //攻击范围内
        private bool inAttackFW = false;
        //左右移动
        protected bool isLeft = false;
        /// <summary>
        /// Set by patrol each frame to say which way to step. Being hurt clears both, so patrol
        /// resumes from a standstill.
        /// </summary>
        protected bool isLeftMove = false;
        protected bool isRightMove = false;
        //刷新位置
        protected bool isVisible = true;
        /// <summary>
        /// True from changePosStart until changePos has faded the sprite back to full alpha. While
        /// it is set, collisions still show hit effects but skip subHp.
        /// </summary>
        protected bool isChange = false;
        //是否是boss
        public bool isBoss = false;
        //是否处于窗帘后面
        protected bool isCF = false;
        /// <summary>
        /// The last "dg" object that damaged this enemy. A repeated collision with that same object
        /// does no further damage.
        /// </summary>
        protected GameObject dg;
        //是否被窗帘打了
        protected bool isCFHurt;
        //是否在窗帘左边
        protected bool isLeftCF = false;
        /// <summary>
        /// startPos is a local position, the same space in which patrol and vigilance compare
        /// startX and endX.
        /// </summary>
        protected override void init()
        {
            startPos = transform.localPosition;
            animator = GetComponent<Animator>();
        }
        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="movieName"></param>
        /// <param name="movieSpeed"></param>
        protected void playAnimator(string movieName, float movieSpeed = 1)
        {
            // Returning while the state already plays stops Play from restarting the clip on every
            // frame. The speed is only changed on a switch, so asking for a new speed on the
            // current clip has no effect.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(movieName))
            {
                return;
            }
            animator.speed = movieSpeed;
            animator.Play(movieName, 0);
        }
        /// <summary>
        /// 追人
        /// </summary>
        protected void feiFind()
        {
            if (isDeath)
            {
                return;
            }
            if (isAttack)
            {
                return;
            }
            if (isHurt) return;
            if (isCF)
            {
                return;
            }
            if (!isFind)
            {
                // Lerp with factor findSpeed * deltaTime covers a fraction of the remaining gap,
                // not a fixed distance. With findSpeed 2 at about 60 fps it closes roughly 3.3%
                // per frame, slowing as it nears the target.
                transform.localPosition = Vector3.Lerp(transform.localPosition, startPos, findSpeed * Time.deltaTime);
            }
            else
            {
                // The target sits 0.4 above the player's origin. This uses world position, while
                // the return-home branch above uses local position.
                Vector3 tagPos = GamePorxy.getInstance().myPlyer.transform.position + new Vector3(0, 0.4f, 0);
                transform.position = Vector3.Lerp(transform.position, tagPos, findSpeed * Time.deltaTime);
            }
            
            // The enemy turns to face the player's side even when it is drifting back home.
            if (transform.position.x < GamePorxy.getInstance().myPlyer.transform.position.x)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            playAnimator("move", 1);
        }
        /// <summary>
        /// Pushes the enemy at twice patrolSpeed, facing and moving left when isLeftCF is set and
        /// right otherwise.
        /// </summary>
        protected void cf()
        {
            if (isDeath)
            {
                return;
            }
            if (!isCF)
            {
                return;
            }
            if (isLeftCF)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
                transform.position -= new Vector3(patrolSpeed * Time.deltaTime * 2, 0, 0);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
                transform.position += new Vector3(patrolSpeed * Time.deltaTime * 2, 0, 0);
            }
        }
        /// <summary>
        /// 巡逻
        /// </summary>
        protected void patrol()
        {
            if (isDeath)
            {
                return;
            }
            if (isAttack)
            {

                return;
            }
            // While the player is within attack range the enemy stands still instead of
            // patrolling.
            if (inAttackFW)
            {
                return;
            }
            if (isCF)
            {
                return;
            }
            if (isHurt)
            {
                isLeftMove = false;
                isRightMove = false;
                return;
            }
            if (isLeft)
            {
                if (transform.localPosition.x > startX)
                {
                    isLeftMove = true;
                }
                else
                {
                    isLeftMove = false;
                    isLeft = false;
                }
            }
            else
            {
                if (transform.localPosition.x < endX)
                {
                    isRightMove = true;
                }
                else
                {
                    isRightMove = false;
                    isLeft = true;
                }
            }
            if (isLeftMove)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
                transform.position -= new Vector3(patrolSpeed * Time.deltaTime, 0, 0);
                playAnimator("move", 1);
            }
            else if (isRightMove)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
                transform.position += new Vector3(patrolSpeed * Time.deltaTime, 0, 0);
                playAnimator("move", 1);
            }
            else
            {
                playAnimator("idle", 1);
            }
        }
        /// <summary>
        /// 警戒巡逻
        /// </summary>
        protected void findMoveAndPatrol()
        {
            if (isDeath)
            {
                return;
            }
            if (isAttack)
            {

                return;
            }
            if (isHurt) return;
            if (isCF)
            {
                return;
            }
            if (inAttackFW)
            {
                return;
            }
            // The chase is not bounded by startX and endX. It stops only when vigilance clears
            // isFind, for example once the player's local x leaves that range.
            if (isFind)
            {
                if (GamePorxy.getInstance().myPlyer.transform.position.x < transform.position.x)
                {
                    transform.eulerAngles = new Vector3(0, 180, 0);
                    transform.position -= new Vector3(findSpeed * Time.deltaTime, 0, 0);
                }
                else
                {
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    transform.position += new Vector3(findSpeed * Time.deltaTime, 0, 0);
                }
                playAnimator("move", 1);
            }
            else
            {
                patrol();
            }
        }
        /// <summary>
        /// 警戒直接移动
        /// </summary>
        protected void findMove()
        {
            if (isDeath)
            {
                return;
            }
            if (isAttack)
            {

                return;
            }
            if (!isMove)
            {
                return;
            }
            if (isCF)
            {
                return;
            }
            if (isHurt) return;
            if (inAttackFW)
            {
                return;
            }
            if (isFind)
            {
                if (GamePorxy.getInstance().myPlyer.transform.position.x < transform.position.x)
                {
                    transform.eulerAngles = new Vector3(0, 180, 0);
                    transform.position -= new Vector3(findSpeed * Time.deltaTime, 0, 0);
                }
                else
                {
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    transform.position += new Vector3(findSpeed * Time.deltaTime, 0, 0);
                }

            }
            else
            {
                // The direction home comes from comparing startPos.x with the current local x.
                if (startPos.x < transform.localPosition.x)
                {
                    transform.eulerAngles = new Vector3(0, 180, 0);
                    transform.position -= new Vector3(findSpeed * Time.deltaTime, 0, 0);
                }
                else
                {
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    transform.position += new Vector3(findSpeed * Time.deltaTime, 0, 0);
                }

                // Arrival is checked after this frame's step, on x alone since only x moves. A
                // step longer than 0.1 (findSpeed * deltaTime) can jump past startPos, and the
                // enemy then oscillates around it instead of stopping.
                if (Math.Abs(transform.localPosition.x - startPos.x) <= 0.1f)
                {
                    isMove = false;
                    playAnimator("idle", 1);
                    return;
                }
            }
            playAnimator("move", 1);
        }
        /// <summary>
        /// 警戒玩家距离
        /// </summary>
        protected void vigilance()
        {
            if (isDeath)
            {
                return;
            }
            if (isCF) return;
            if (GamePorxy.getInstance().myPlyer.transform.localPosition.x < startX || GamePorxy.getInstance().myPlyer.transform.localPosition.x > endX)
            {
                isFind = false;
                return;
            }
            // The empty branch means pass, and the else clears isFind. Example: with the player at
            // y 5, an enemy at y 8.5 passes because 1 < 8.5 < 9, while one at y 9 fails.
            if (GamePorxy.getInstance().myPlyer.transform.localPosition.y - 4 < transform.localPosition.y && GamePorxy.getInstance().myPlyer.transform.localPosition.y + 4 > transform.localPosition.y)
            {
            }
            else
            {
                isFind = false;
                return;
            }
            // Example with findDistance 10 and the enemy at x 3: a player at x 12 gives bounds
            // 2..22, so the enemy finds them. A player at x 14 gives a lower bound of 4 > 3, so it
            // does not.
            if (transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x - findDistance && transform.position.x <= GamePorxy.getInstance().myPlyer.transform.position.x + findDistance)
            {
                isFind = true;
                // isMove is set here but never cleared here. findMove clears it only once the
                // enemy is back within 0.1 of startPos's x, so losing sight makes the enemy walk
                // home rather than stop.
                isMove = true;
                return;
            }
            isFind = false;
        }
        /// <summary>
        /// 进入攻击范围
        /// </summary>
        protected void attackDistance()
        {
            if (isDeath)
            {
                return;
            }
            if (isAttack) return;
            // The distance is the full vector magnitude, so a player directly above within
            // attackFW also counts.
            if ((transform.position - GamePorxy.getInstance().myPlyer.transform.position).magnitude <= attackFW)
            {
                // Because the method returns early while isAttack is set, inAttackFW stays true
                // for the whole cooldown. It is only re-evaluated after attackCDTimeHandler runs.
                inAttackFW = true;
                isAttack = true;
                // The cooldown and the attack start in the same call. With the defaults, the blade
                // appears 0.5 into a 1.5 cooldown.
                invoke(attackCDTimeHandler, attackCD, null);
                doAttack();
            }
            else
            {
                inAttackFW = false;
            }
        }
        /// <summary>
        /// The only place that clears isAttack, ending the cooldown begun in attackDistance.
        /// </summary>
        private void attackCDTimeHandler(object obj)
        {
            isAttack = false;
        }
        /// <summary>
        /// 攻击
        /// </summary>
        protected virtual void doAttack(object obj = null)
        {
            if (isDeath)
            {
                return;
            }
            if (GamePorxy.getInstance().myPlyer.transform.position.x < transform.position.x)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
            playAnimator("attack", 1);
            invoke(creatDaoguang, attackYC, null);
        }
        /// <summary>
        /// The effect is a child of the enemy, copies its facing, and sits 2 units up. Its name
        /// "mdg_1" splits to the prefix "mdg", which does not match the "dg" check in
        /// OnCollisionEnter2D.
        /// </summary>
        protected virtual void creatDaoguang(object obj = null)
        {
            CreatUI.getInstance().creatObj("sounds/bb_attack", transform.parent.parent);
            GameObject eff = CreatUI.getInstance().creatObj("eff/dg", transform);
            eff.name = "mdg_1";
            eff.transform.localScale = new Vector3(2, 2, 2);
            eff.transform.eulerAngles = transform.eulerAngles;
            eff.transform.localPosition = new Vector3(0, 2, 0);

        }
        /// <summary>
        /// hp is clamped at 0 once it drops to or below zero. A "jnp" hit passes 10000, which kills
        /// any enemy with hp at or below that.
        /// </summary>
        public void subHp(int num)
        {
            hp -= num;
            if (hp <= 0)
            {
                hp = 0;
                isDeath = true;
            }

            if (isDeath)
            {

                // A boss stops falling and becomes a trigger. Game time runs at 0.4 speed until
                // removeTimeScale restores it and performs the drops and destruction.
                if (isBoss)
                {
                    CreatUI.getInstance().creatObj("sounds/bb_ding", transform.parent.parent);
                    GameObject music = CreatUI.getInstance().creatScene("music/ws");
                    music.transform.parent = transform.parent.parent;
                    GetComponent<Rigidbody2D>().gravityScale = 0;
                    GetComponent<BoxCollider2D>().isTrigger = true;
                    Time.timeScale = 0.4f;
                    isDeath = true;
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.BOSS_DEATH);
                    invoke(removeTimeScale, 1);

                }
                else
                {
                    // Random.Range with ints excludes its upper bound, so the +1 makes dropMax
                    // reachable. The defaults 5 and 10 give 5 to 10 items.
                    int ds = UnityEngine.Random.Range(dropMin, dropMax + 1);
                    for (int i = 0; i < ds; i++)
                    {
                        GameObject dropItem = CreatUI.getInstance().creatObj("rzItem/dropItem1", transform.parent);
                        dropItem.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                        dropItem.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f, 0);
                    }
                    // Range(0, 100) yields 0..99, so this is a 15% roll, and the item still spawns
                    // only if heroVO.isDorpHp is set.
                    if (UnityEngine.Random.Range(0, 100) < 15)
                    {

                        if (GamePorxy.getInstance().heroVO.isDorpHp)
                        {
                            GameObject dropItem = CreatUI.getInstance().creatObj("rzItem/dropItem2", transform.parent);
                            dropItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                            dropItem.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f, 0);
                        }
                    }
                    // Adds one mp per kill, capped at maxMp, then dispatches CHANGE_MP.
                    if (GamePorxy.getInstance().heroVO.isDorpMp)
                    {
                        GamePorxy.getInstance().heroVO.mp += 1;
                        if (GamePorxy.getInstance().heroVO.mp > GamePorxy.getInstance().heroVO.maxMp)
                        {
                            GamePorxy.getInstance().heroVO.mp = GamePorxy.getInstance().heroVO.maxMp;
                        }
                        Dispatcher.getInstance().dispatchEvent(GlobalEvent.CHANGE_MP);
                    }
                    CreatUI.getInstance().creatObj("sounds/bb_mdeath", transform.parent.parent);
                    GameObject mDead = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
                    mDead.transform.position = transform.position + new Vector3(0, 0.5f, 0);
                    mDead.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    Destroy(gameObject);

                }
            }
            else
            {
                // A surviving hit tints the sprite black and sets isHurt, which blocks movement
                // until hurtBack runs after the 0.2 passed to invoke.
                AnimatorStateInfo asi = animator.GetCurrentAnimatorStateInfo(0);
                GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
                isHurt = true;
                invoke(hurtBack, 0.2f);
            }
        }
        /// <summary>
        /// Restores normal time, then spawns the boss drops. Each drop carries money 10, and they
        /// and the death effect are larger than a normal enemy's.
        /// </summary>
        private void removeTimeScale(object obj)
        {
            Time.timeScale = 1f;
            int ds = UnityEngine.Random.Range(dropMin, dropMax + 1);
            for (int i = 0; i < ds; i++)
            {
                GameObject dropItem = CreatUI.getInstance().creatObj("rzItem/dropItem1", transform.parent);
                dropItem.GetComponent<DropItemMediator>().money = 10;
                dropItem.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                dropItem.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f, 0);
            }
            CreatUI.getInstance().creatObj("sounds/bb_mdeath", transform.parent.parent);
            GameObject mDead = CreatUI.getInstance().creatObj("eff/mDead", transform.parent);
            mDead.transform.position = transform.position + new Vector3(0, 0.5f, 0);
            mDead.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            Destroy(gameObject);
        }
        /// <summary>
        /// Does nothing once dead, so a dying enemy keeps the black tint.
        /// </summary>
        private void hurtBack(object obj)
        {
            if (isDeath)
            {
                return;
            }
            isHurt = false;
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
        
        /// <summary>
        /// 开始随机变换位置
        /// </summary>
        protected void changePosStart()
        {
            isChange = true;
            isVisible = true;
            isMove = false;
            playAnimator("idle", 1);
        }
        /// <summary>
        /// 随机变换位置
        /// </summary>
        protected virtual void changePos()
        {
            if (isDeath)
            {
                return;
            }
            if (isVisible)
            {
                GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 1 * Time.deltaTime);
                if (GetComponent<SpriteRenderer>().color.a <= 0)
                {
                    // An integer Range(0, 2) gives 0 or 1, an even choice between the two ends.
                    int tag = UnityEngine.Random.Range(0, 2);
                    if (tag == 0)
                    {
                        transform.localPosition = new Vector3(startX, transform.localPosition.y, 0);
                        transform.eulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        transform.localPosition = new Vector3(endX, transform.localPosition.y, 0);
                        transform.eulerAngles = new Vector3(0, 180, 0);
                    }

                    isVisible = false;
                    playAnimator("idle", 1);
                }
            }
            else
            {
                GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, 1 * Time.deltaTime);
                if (GetComponent<SpriteRenderer>().color.a >= 1)
                {
                    isChange = false;
                }
            }
        }
        protected virtual void OnCollisionEnter2D(Collision2D coll)
        {
            if (isDeath)
            {
                return;
            }
            // While the player's isCF is set, touching the enemy damages the enemy instead of the
            // player.
            if (GamePorxy.getInstance().myPlyer != null)
            {
                if (coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
                {
                    if (GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isCF)
                    {
                        // isCFHurt limits curtain hits to one per 0.05 window, cleared by
                        // backCHHurt.
                        if (!isCFHurt)
                        {
                            GameObject eff = CreatUI.getInstance().creatObj("eff/hit", transform.parent);
                            eff.transform.position = transform.position + new Vector3(0, 0.5f, 0);
                            eff.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                            if (!isChange)
                            {
                                subHp(1);
                            }
                            isCFHurt = true;
                            invoke(backCHHurt, 0.05f);
                        }
                    }
                    else
                    {
                        GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
                    }
                }
            }
            // Split always returns at least one element, so ss[0] exists even for names with no
            // underscore. "dg" alone yields "dg".
            string[] ss = coll.gameObject.name.Split('_');
            if (ss[0] == "dg")
            {
                // Only the most recent blade is remembered. Blade A, then B, then A again damages
                // three times.
                if (dg != coll.gameObject)
                {
                    dg = coll.gameObject;
                    GameObject eff = CreatUI.getInstance().creatObj("eff/hit", transform.parent);
                    eff.transform.position = transform.position + new Vector3(0, 0.5f, 0);
                    eff.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    if (!isChange)
                    {
                        subHp(1);
                    }
                    // ACTION_ATTACK_BACK is dispatched even when isChange skipped the damage. The
                    // "jnp" branch dispatches only when damage applies.
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                }
            }

            else if (ss[0] == "jnp")
            {
                if (!isChange)
                {
                    subHp(10000);
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                }
            }
        }
        /// <summary>
        /// Scheduled from the curtain-hit branch to re-enable the next curtain hit.
        /// </summary>
        protected void backCHHurt(object obj)
        {
            isCFHurt = false;
        }
    }
}
