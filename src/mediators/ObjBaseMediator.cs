/*
 * Drives a Spine-animated 2D character from public boolean input flags and turns damage into hit,
 * death and drop effects. Each gameUpdate refreshes four corner points, then, unless control is
 * locked, setCurrentState moves the transform and picks a PlayerStates value, falling() detects
 * downward motion, and SetAnimation plays a clip only when the state differs from the previous
 * frame. subHp is the damage entry and either locks control briefly or runs the death path, which
 * for a boss slows time and fades the skeleton through chained timed callbacks. Collision
 * callbacks split the other object's name on '_' to apply damage, grounding and a crush check.
 * Subclasses extend it through the virtual handlers.
 */
using System;
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Assets.scripts.mediators {
    public class ObjBaseMediator : GameBaseMediator {
        /// <summary>
        /// Filled in init from the component on the same object; every clip change and boss colour
        /// change goes through the Spine skeleton.
        /// </summary>
        public SkeletonAnimation animation;                      //骨骼动画组件
        /// <summary>
        /// SetAnimation has no case for push, pullIdle, pull, edgeIdle, hit or death, so switching
        /// to these plays nothing there; hit gets its clip directly in subHp.
        /// </summary>
        public enum PlayerStates {                               //动画状态
            idle,
            running,
            sprinting,
            walking,
            crouchIdle,
            crouchWalk,
            jumping,
            doubleJump,
            falling,
            rolling,
            landing,
            wallIdle,
            wallJump,
            ladderIdle,
            ladderClimbUp,
            ladderClimbDown,
            pushIdle,
            push,
            pullIdle,
            pull,
            swim,
            swimIdle,
            edgeClimb,
            edgeIdle,
            skid,
            celebration,
            kuwu,
            hit,
            death
        }
        public enum CombatStates                                 //攻击动画类型
        {
            unarmed,
            melee,
            pistol,
            gun,
            machineGun
        }

        /// <summary>
        /// gameUpdate compares these two so that a state set every frame starts its clip only once.
        /// </summary>
        protected PlayerStates currentState;                     //当前动作
        protected PlayerStates previousState;                    //之前的动作
        protected CombatStates combatState;                      //当前武器类型

        public bool isUp;                                        //往上
        public bool isLeftMove;                                  //往左
        public bool isRightMove;                                 //往右
        public bool isDown;                                      //往下

        /// <summary>
        /// Set by jumpHandler, cleared by jumpOverHandler or once jumpNum reaches jumpNumConst;
        /// while set, setCurrentState adds upward force each frame, and in water it means swim up.
        /// </summary>
        protected bool isJump;                                   //竖跳状态
        /// <summary>
        /// Only read here to choose doubleJump over jumping and to keep the jump clip from
        /// switching to falling; landing on a floor clears it.
        /// </summary>
        protected bool isJump2;                                  //二段跳状态
        /// <summary>
        /// Set on the first jump frame, on a down-jump or when falling() sees the object dropping;
        /// cleared only by a floor contact from above.
        /// </summary>
        public bool isFly;                                       //空中状态
        /// <summary>
        /// Counts the frames of upward force in the current jump.
        /// </summary>
        protected int jumpNum;                                   //跳跃次数

        protected bool isAttack;                                 //攻击状态

        public bool isSwim;                                      //游泳状态
        public LayerMask swimLayer;                              //水mask

        /// <summary>
        /// While set, setCurrentState only handles climbing and returns early; jumpHandler, or
        /// pressing down while standing on a floor, clears it and restores gravityScale 5.
        /// </summary>
        public bool wallTouch;                                   //登藤蔓状态

        public bool isWudi;                                     //无敌状态
        /// <summary>
        /// While set, gameUpdate stops right after fourPoint, so no movement, state or animation
        /// change happens.
        /// </summary>
        public bool notCtr;                                     //无法操作状态
        public bool isHD;                                       //黑洞状态
        public GameObject hd;                                    //黑洞GameObject

        public bool isDownAttack;                               //下压攻击状态
        /// <summary>
        /// Any positive value makes falling() skip its check and keeps the completed jump clips
        /// from switching to falling.
        /// </summary>
        protected int downAttackNum;                            //下压缓动状态

        /// <summary>
        /// Set only when the floor name's second part is dan or move; a down-jump consumes it.
        /// </summary>
        protected bool isMayDownJump;                            //可以下跳状态

        public GameObject playerUp;                              //向上检测区域

        public bool isNotUpClimb;                                //禁止进入向上爬越状态

        public bool isDeath;                                    //死亡状态
        public bool isHurt;                                     //受伤状态

        protected bool isBoss;                                   //是boss

        public bool isQZDeath;                                   //是qz死亡
        /// <summary>
        /// Recomputed every frame, even while control is locked, by fourPoint.
        /// </summary>
        protected FourPointVO fourPointVO = new FourPointVO();

        /// <summary>
        /// Units per second for horizontal ground movement; climbing, swimming and isHD movement
        /// use half of it.
        /// </summary>
        protected float nowSpeed = 4.2f;

        /// <summary>
        /// Force added on each jump frame; with jumpNumConst at 6 an uninterrupted jump gets six
        /// pushes of 160 upward.
        /// </summary>
        protected int jumpHight = 160;
        protected int jumpNumConst = 6;
        protected int attackType = 1;
        protected int attackTypeNum = 5;
        /// <summary>
        /// Starts at 3, so three subHp(1) calls kill; subHp clamps it at 0.
        /// </summary>
        protected int hp = 3;

        /// <summary>
        /// Keeps falling() from overwriting the current state with falling, though isFly is still
        /// set.
        /// </summary>
        public bool isRoll;                                     //翻滚状态
        protected bool isRightRoll;
        protected bool isLeftRoll;

        public bool isCF;                                       //冲飞状态
        public bool isRightCF;
        public bool isLeftCF;

        /// <summary>
        /// removeBoss only lowers alpha while this is true; when false it keeps polling every 0.1
        /// until it becomes true.
        /// </summary>
        public bool isBossRemove = true;

        /// <summary>
        /// Local y from the previous frame; falling() compares the current y against it to detect a
        /// drop.
        /// </summary>
        protected float downY;

        /// <summary>
        /// Seeds downY with the start height so the first falling() check has a baseline.
        /// </summary>
        protected override void init() {
            downY = transform.localPosition.y;
            animation = GetComponent<SkeletonAnimation>();
        }

        /// <summary>
        /// Ignored once invincible or dead, so hits after death change nothing. Example: hp 3,
        /// subHp(1) leaves 2 and takes the hit path; subHp(5) gives -2, clamped to 0, which takes
        /// the death path.
        /// </summary>
        public virtual void subHp(int hp) {
            if (isWudi || isDeath) return;
            this.hp -= hp;
            if (this.hp < 0) this.hp = 0;
            if (this.hp == 0) {
                notCtr = true;
                isDeath = true;
                if (isBoss) {//boss死亡
                    // Slows the game for the boss kill; removeTimeScale is scheduled through the
                    // base invoke helper to restore it and start the fade.
                    Time.timeScale = 0.4f;
                    invoke(removeTimeScale, 1);
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.BOSS_DEATH);
                    CreatUI.getInstance().creatObj("sounds/bb_ding",transform.parent.parent);
                    CreatUI.getInstance().creatScene("music/ws").transform.parent = transform.parent.parent;
                    // The boss object is not destroyed here; removeBoss removes it once the fade
                    // reaches zero alpha.
                    animation.state.SetAnimation(0, "hitBig", false);
                    if (isQZDeath) {
                        Dispatcher.getInstance().dispatchEvent(GlobalEvent.QZ_DEATH);
                    }
                }
                else {
                    //死亡物体
                    var obj = CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent);
                    // Effects spawn 0.6 above the object's local position, a point inside the body
                    // rather than at the feet.
                    obj.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f);
                    CreatUI.getInstance().creatObj("sounds/bb_hit", transform.parent.parent);

                    //掉落物品
                    var l = UnityEngine.Random.Range(0,100);
                    // 0 to 19 (20 percent) always drops dropItem1; 20 to 26 and 27 to 33 (7
                    // percent each) drop dropItem2 or dropItem3 only if the hero's matching flag
                    // is set; every other roll drops nothing.
                    if (l < 20) {
                        var obj1 = CreatUI.getInstance().creatObj("rzItem/dropItem1", transform.parent);
                        obj1.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        obj1.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f);
                    } else if(l>=20&&l< 27 && GamePorxy.getInstance().heroVO.isDorpHp) {
                        var obj1 = CreatUI.getInstance().creatObj("rzItem/dropItem2", transform.parent);
                        obj1.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        obj1.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f);
                    }
                    else if (l >= 27 && l < 34 && GamePorxy.getInstance().heroVO.isDorpMp) {
                        var obj1 = CreatUI.getInstance().creatObj("rzItem/dropItem3", transform.parent);
                        obj1.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        obj1.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f);
                    }
                    // DeathHandler runs before Destroy so subclass death logic still sees a live
                    // object.
                    DeathHandler();
                    Destroy(gameObject);
                }
            }else{
                // A boss keeps control and is only tinted red for 0.1; other characters lose
                // control for 0.3 and play hit1.
                if (isBoss) {
                    GetComponent<SkeletonAnimation>().Skeleton.R = 1;
                    GetComponent<SkeletonAnimation>().Skeleton.G = 0.5f;
                    GetComponent<SkeletonAnimation>().Skeleton.B = 0.5f;
                    invoke(bossHurtBackHandler, 0.1f);
                } else {
                    isHurt = true;
                    notCtr = true;
                    currentState = PlayerStates.hit;
                    animation.state.SetAnimation(0, "hit1", false);
                    invoke(ctrBackHandler, 0.3f);
                }
                var obj = CreatUI.getInstance().creatObj("rzItem/hitObj", transform.parent);
                obj.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f);

                // Runs after every non-lethal hit, once the hit effect has spawned.
                subHpHandler();
            }
        }

        /// <summary>
        /// Called after the boss slowdown; restores normal time, runs the subclass death logic,
        /// then starts the fade loop.
        /// </summary>
        private void removeTimeScale(object obj) {
            Time.timeScale = 1;
            DeathHandler();
            invoke(removeBoss, 0.1f);
        }

        /// <summary>
        /// Reschedules itself every 0.1, taking 0.1 off alpha each step, so from full alpha 1 the
        /// fade lasts about ten steps before Destroy.
        /// </summary>
        private void removeBoss(object obj) {
            if (isBossRemove) {
                GetComponent<SkeletonAnimation>().Skeleton.A -= 0.1f;
                if (GetComponent<SkeletonAnimation>().Skeleton.A<=0) {
                    Destroy(gameObject);
                    return;
                }
                invoke(removeBoss, 0.1f);
            }
            else { 
                invoke(removeBoss, 0.1f);
            }
        }
        //boss受伤恢复颜色处理
        private void bossHurtBackHandler(object obj) {
            GetComponent<SkeletonAnimation>().Skeleton.R = 1;
            GetComponent<SkeletonAnimation>().Skeleton.G = 1;
            GetComponent<SkeletonAnimation>().Skeleton.B = 1;
        }

        protected virtual void subHpHandler() {

        }

        protected virtual void DeathHandler() {

        }

        /// <summary>
        /// Plays the clip itself because previousState was not updated while notCtr held, so
        /// gameUpdate might see no state change and skip SetAnimation.
        /// </summary>
        protected virtual void ctrBackHandler(object obj) {
            if ((isLeftMove || isRightMove) && !isFly) {
                currentState = PlayerStates.running;
                animation.state.SetAnimation(0, "run", true);
            } else {
                currentState = PlayerStates.idle;
                animation.state.SetAnimation(0, "idle", true);
            }
            notCtr = false;
            isHurt = false;
        }


        /// <summary>
        /// A jump only starts when none is in progress and isHD is off; it resets jumpNum so
        /// setCurrentState can apply force for up to jumpNumConst frames.
        /// </summary>
        public virtual void jumpHandler(GEvent evt = null) {
            if (isHD) return;
            if (isJump) {//跳跃过程中不处理跳跃

            } else {
                GetComponent<Rigidbody2D>().Sleep();
                GetComponent<Rigidbody2D>().WakeUp();
                if (wallTouch) {                                                //关掉藤蔓
                    wallTouch = false;
                    transform.GetComponent<Rigidbody2D>().gravityScale = 5;
                    // Facing y 180 moves the body +0.4 on x, otherwise -0.4, so leaving the vine
                    // shifts it opposite to its facing before gravity returns.
                    if (transform.eulerAngles.y == 180) {
                        transform.position += new Vector3(0.4f, 0);
                    } else {
                        transform.position -= new Vector3(0.4f, 0);
                    }
                }
                isJump = true;
                jumpNum = 0;
            }
        }

        /// <summary>
        /// Clearing isJump before jumpNumConst frames have passed stops further upward force, so
        /// the jump ends lower.
        /// </summary>
        public void jumpOverHandler(GEvent evt = null) {
            isJump = false;
        }

        /// <summary>
        /// fourPoint runs before the notCtr check so the corner points stay current while hit or
        /// locked; previousState is updated only when control is free.
        /// </summary>
        protected override void gameUpdate() {
            if (isDeath) return;
            fourPoint();
            if (notCtr) return;
            
            setCurrentState();
            falling();
            //角色动画切换
            if (currentState != previousState) {
                SetAnimation();
            }
            previousState = currentState;
        }

		//下坠判定
		protected void falling() {
            if (isDeath || isHurt) return;
            if (isSwim || wallTouch || isAttack || isDownAttack || downAttackNum > 0 || currentState == PlayerStates.doubleJump) return;//不是以下状态才能进入下坠判定
            // Example: y goes from 2.00 to 1.98 with negative vertical velocity, a drop of 0.02
            // over the 0.01 margin, so the state becomes falling and isFly is set.
            if (transform.localPosition.y < downY - 0.01f && GetComponent<Rigidbody2D>().velocity.y < 0) {
                if (!isRoll)
                    currentState = PlayerStates.falling;
                isFly = true;
            }
            downY = transform.localPosition.y;
        }

        /// <summary>
        /// Branches in priority order: kuwu holds until its clip completes, isHD gives free
        /// four-way movement, then vine, water, crouch, and finally ground or air movement; each
        /// branch sets currentState for SetAnimation to read.
        /// </summary>
        protected virtual void setCurrentState() {
            if (isDeath) return;
            if (currentState == PlayerStates.kuwu) return;
            if (isHD) {
                if (isUp) {
                    // isHD speed is nowSpeed/2 plus the hero's addHDSpeed, for example 2.1 plus
                    // that bonus per second, in any of the four directions with no gravity-based
                    // state.
                    transform.position += new Vector3(0, (nowSpeed / 2 + GamePorxy.getInstance().heroVO.addHDSpeed) * Time.deltaTime);
                } else if (isDown) {
                    transform.position -= new Vector3(0, (nowSpeed / 2 + GamePorxy.getInstance().heroVO.addHDSpeed) * Time.deltaTime);
                }
                if (isRightMove) {
                    // Facing is stored as y rotation, 0 for right and 180 for left; the other
                    // checks read it back the same way.
                    transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);
                    transform.position += new Vector3((nowSpeed / 2 + GamePorxy.getInstance().heroVO.addHDSpeed) * Time.deltaTime, 0);
                } else if (isLeftMove) {
                    transform.eulerAngles = new Vector3(0, 180, transform.eulerAngles.z);
                    transform.position -= new Vector3((nowSpeed / 2 + GamePorxy.getInstance().heroVO.addHDSpeed) * Time.deltaTime, 0);
                }
                return;
            }
            if (wallTouch) {                                                 //处在藤蔓上
				// An attack on the vine freezes movement and keeps the previous climbing state.
				if (isAttack) return;
				if (isUp && !isNotUpClimb) {
                    transform.position += new Vector3(0, nowSpeed / 2 * Time.deltaTime);
                    currentState = PlayerStates.ladderClimbUp;
                } else if (isDown) {
                    transform.position -= new Vector3(0, nowSpeed / 2 * Time.deltaTime);
                    currentState = PlayerStates.ladderClimbDown;
                } else {
                    currentState = PlayerStates.ladderIdle;
                }
                return;
			}
			
			if (isSwim) {                                                   //在水里
                currentState = PlayerStates.swimIdle;
                if (isDown) {
                    transform.position -= new Vector3(0, nowSpeed / 2 * Time.deltaTime);
                    currentState = PlayerStates.swim;
                } else if (isJump) {
                    transform.position += new Vector3(0, nowSpeed / 2 * Time.deltaTime);
                    currentState = PlayerStates.swim;
                }
                //左右
                if (isRightMove) {
                    transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);
                    transform.position += new Vector3(nowSpeed / 2 * Time.deltaTime, 0);
                    currentState = PlayerStates.swim;
                }
                else if (isLeftMove) {
                    transform.eulerAngles = new Vector3(0, 180, transform.eulerAngles.z);
                    transform.position -= new Vector3(nowSpeed / 2 * Time.deltaTime, 0);
                    currentState = PlayerStates.swim;
                }
                // Any movement input sets swim above; with none the state falls back to swimIdle.
                if(!isDown&&!isJump&&!isRightMove&&!isLeftMove){
                    currentState = PlayerStates.swimIdle;
                }
			}else if (isDown&&!isFly) {											//蹲下
				currentState = PlayerStates.crouchIdle;
				if (isJump && isMayDownJump) {
					isMayDownJump = false;
					isFly = true;
					GetComponent<BoxCollider2D>().isTrigger = true;
					invoke(backDownJump, 0.4f);
				}
			} else {
				if (isJump) {
                    // Force is added on every frame isJump stays set, not once, until jumpNum
                    // reaches jumpNumConst.
                    GetComponent<Rigidbody2D>().AddForce(Vector3.up * jumpHight);
                    if (isJump2) {
						currentState = PlayerStates.doubleJump;
					}else {
						currentState = PlayerStates.jumping;
					}
					isFly = true;
					jumpNum++;
					if (jumpNum >= jumpNumConst) {
                        isJump = false;
					}
				}

				//左右
				if (isRightMove) {
                    transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);
                    transform.position += new Vector3(nowSpeed * Time.deltaTime, 0);
                    // In the air the jump or fall state is kept while moving sideways; running is
                    // only chosen on the ground.
                    if(!isFly && !isJump) {
						currentState = PlayerStates.running;
					}
				}
				else if (isLeftMove) {
                    transform.eulerAngles = new Vector3(0, 180, transform.eulerAngles.z);
                    transform.position -= new Vector3(nowSpeed * Time.deltaTime, 0);
                    if(!isFly && !isJump) {
						currentState = PlayerStates.running;
					}
				}
				else if(!isFly && !isJump && !isAttack) {
					currentState = PlayerStates.idle;
				}
			}
        }

        protected virtual void backDownJump(object obj) {
			GetComponent<BoxCollider2D>().isTrigger = false;
		}
        /// <summary>
        /// Both flags must hold at once, one from an up piece that is moving and has reached its
        /// end and one from a down piece, to trigger the crush.
        /// </summary>
        private bool isJyUp;
        private bool isJyDown;
        /// <summary>
        /// The last object that dealt contact damage; the same object cannot damage again until a
        /// different one has.
        /// </summary>
        private GameObject mdg;
        protected virtual void OnCollisionStay2D(Collision2D coll) {
            // Names are read as type_subtype, for example floor_dan gives floor and dan.
            var l = coll.gameObject.name.Split('_');
            if (l[0] == "mdg") {
                if (mdg!=coll.gameObject) {
                    mdg = coll.gameObject;
                    subHp(1);
                }
            }else if(l[0] == "b4dg") {
                if (mdg!=coll.gameObject) {
                    mdg = coll.gameObject;
                    if (!isWudi && !isDeath) {
                        // Knockback follows the other object's facing: y rotation 0 pushes right
                        // with 500, anything else left, and only while the character can still
                        // take damage.
                        if (coll.transform.eulerAngles.y == 0) {
                            GetComponent<Rigidbody2D>().AddForce(Vector3.right * 500);
                        }else {
                            GetComponent<Rigidbody2D>().AddForce(Vector3.left * 500);
                        }
                    }
                    subHp(2);
                }
            } else if (l[0] == "floor" || l[0] == "jiya") {
                // Only contacts whose normal has an upward component count as standing on the
                // floor, so hitting its side or underside does not ground the character.
                if (coll.contacts[0].normal.y > 0) {
                    isFly = false;
                    isJump2 = false;
                    if (l[1]=="dan"||l[1]=="move") {
                        isMayDownJump = true;
                    }else {
                        isMayDownJump = false;
                    }
                    
                    if (wallTouch&&isDown) {
                        wallTouch = false;
                        transform.GetComponent<Rigidbody2D>().gravityScale = 5;
                    }
                }
            }
            if (l[0]=="jiya") {
                if (l[1]=="up"&&!coll.gameObject.GetComponent<JiyaUpMediator>().isStop&& coll.gameObject.GetComponent<JiyaUpMediator>().isGoEnd) {
                    isJyUp = true;
                }
                if (l[1]=="down") {
                    isJyDown = true;
                }
                if (isJyUp&&isJyDown) {
                    // 1000 is far above the starting hp of 3, so the crush kills unless invincible
                    // or already dead.
                    subHp(1000);
                }
            }
		}

		/// <summary>
		/// The corners form a 0.6 by 1.2 box centred on x whose bottom edge sits at the object's
		/// local position.
		/// </summary>
		protected virtual void fourPoint() {
			fourPointVO.lup = transform.localPosition+new Vector3(-0.3f,1.2f);
			fourPointVO.rup = transform.localPosition+new Vector3(0.3f,1.2f);
			fourPointVO.ldp = transform.localPosition+new Vector3(-0.3f,0);
			fourPointVO.rdp = transform.localPosition+new Vector3(0.3f,0);
		}

		/// <summary>
		/// Clears the crush flags on separation so both pieces must be touching at the same time
		/// for the crush to trigger.
		/// </summary>
		protected virtual void OnCollisionExit2D(Collision2D coll) {
			string[] l = coll.gameObject.name.Split('_');
			if (l[0] == "jiya") {
				if (l[1] == "up") {
					isJyUp = false;
				}
				if (l[1] == "down") {
					isJyDown = false;
				}
			}
		}

        /// <summary>
        /// Called only when currentState changed; one-shot clips attach a Complete handler that
        /// sets the next state, which the following gameUpdate picks up.
        /// </summary>
        protected void SetAnimation() {
			switch (currentState) {
            	case PlayerStates.idle:                                         //------------idle
		            animation.timeScale = 1;
		            animation.state.SetAnimation(0, "idle", true);
	                break;
            	case PlayerStates.running:                                      //------------running
					animation.timeScale = 1;
					animation.state.SetAnimation(0, "run", true);
    	            break;
        	    case PlayerStates.walking:                                      //------------walking
					animation.timeScale = 1f;
					animation.state.SetAnimation(0, "walk", true);
	            break;
            	case PlayerStates.jumping:                                      //------------jumping
					animation.timeScale = 1;
					// When jump2 ends the state moves to falling, unless a double jump or any
					// attack has begun in the meantime.
					animation.state.SetAnimation(0, "jump2", false).Complete +=
						delegate {
						if (!isJump2 && !isAttack && !isDownAttack && downAttackNum <= 0) {//动画结束后发生了二段跳则不进入下坠
							currentState = PlayerStates.falling;
						}
					};
					break;
			    case PlayerStates.doubleJump:                                   //------------double jump
					animation.timeScale = 1;
					animation.state.SetAnimation(0, "jump3", false);
                    // falling() skips the doubleJump state, so this timed callback is what moves
                    // it on to falling after 0.5.
                    invoke(towJumpStateBack,0.5f);
                    break;
			    case PlayerStates.crouchIdle:                                   //------------crouchIdle
				    animation.state.SetAnimation(0, "crouchIdle", true);
				    break;
			    case PlayerStates.crouchWalk:                                   //------------crouchWalk
				    animation.state.SetAnimation(0, "crouchWalk", true);
				    break;
			    case PlayerStates.sprinting:                                    //------------sprinting
				    animation.state.SetAnimation(0, "run2", true);
				    break;
			    case PlayerStates.rolling:                                      //------------rolling
				    animation.state.SetAnimation(0, "roll", true).Complete +=
					    delegate {
					    currentState = PlayerStates.idle;
            };
            break;
        case PlayerStates.landing:                                      //------------landing
			animation.state.SetAnimation(0, "land", false).Complete += 
				delegate {
					currentState = PlayerStates.idle;
				};
			break;
        case PlayerStates.wallIdle:                                     //------------wallIdle
			animation.timeScale = 1;
			animation.state.SetAnimation(0, "wallIdle", true);
			break;
        case PlayerStates.wallJump:                                     //------------wallJump
			animation.timeScale = 1;
			animation.state.SetAnimation(0, "wallJump", false).Complete += 
				 delegate {
					currentState = PlayerStates.falling;
				};
			break;
        case PlayerStates.falling:                                      //------------falling
			animation.timeScale = 1;
			animation.state.SetAnimation(0, "falling", true);
			break;
        case PlayerStates.ladderIdle:                                   //------------ladderIdle
			animation.state.SetAnimation(0, "climbIdle", true);
			break;
        case PlayerStates.ladderClimbUp:                                //------------ladderClimbUp
			animation.state.SetAnimation(0, "climbUp", true);
			break;
        case PlayerStates.ladderClimbDown:                              //------------ladderClimbDown
			animation.state.SetAnimation(0, "climbDown", true);
			break;
        case PlayerStates.pushIdle:                                     //------------pushIdle
			animation.state.SetAnimation(0, "pushIdle", true);
			break;
        case PlayerStates.swim:                                         //------------swim
			animation.state.SetAnimation(0, "swim", true);
			break;
        case PlayerStates.swimIdle:                                     //------------swimIdle
			animation.state.SetAnimation(0, "swimIdle", true);
			break;
        case PlayerStates.edgeClimb:                                    //------------edgeClimb
			animation.state.SetAnimation(0, "edgeClimb", false).Complete += 
				delegate {
					currentState = PlayerStates.idle;
				};
			break;
        case PlayerStates.skid:                                         //------------skid
			animation.state.SetAnimation(0, "skid", false).Complete += 
				delegate {
					currentState = PlayerStates.idle;
				};
			break;
        case PlayerStates.celebration:                                  //------------celebration
			animation.state.SetAnimation(0, "celebration", false).Complete += 
				delegate {
					currentState = PlayerStates.idle;
				};
			break;
        // setCurrentState returns early while in kuwu, so the state holds until punch1 completes
        // and this handler sets idle.
        case PlayerStates.kuwu:                                   //------------kuwu
			animation.state.SetAnimation(0, "punch1", false).Complete += 
				delegate {
					currentState = PlayerStates.idle;
				};
			break;
        }

    }

    /// <summary>
    /// Leaves the double jump for falling unless an attack or down attack is still running, in
    /// which case the state is left unchanged.
    /// </summary>
    private void towJumpStateBack(object obj) {
            if (!isAttack && !isDownAttack && downAttackNum <= 0) {
                currentState = PlayerStates.falling;
            }
        }
    }
}
