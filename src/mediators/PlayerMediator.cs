using Assets.scripts.ievent;
using Assets.scripts.model;
using Spine.Unity;
using UnityEngine;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// The hero. ObjBaseMediator moves it from the input flags, which HeroControl sets through
    /// ctrUpdate; this class adds the hero's health, mana, vine, water, roll, attacks, skills and
    /// the pause menu.
    /// </summary>
    public class PlayerMediator : ObjBaseMediator
    {
        /// <summary>
        /// Seconds of invulnerability after a hit.
        /// </summary>
        private const float wudiTime = 1f;
        private float mpTime;
        /// <summary>
        /// The slash in play, or null.
        /// </summary>
        private GameObject slash;
        /// <summary>
        /// Seconds the attack key has been held, or -1.
        /// </summary>
        private float attackHold = -1;
        /// <summary>
        /// Last stand has saved the hero on this map.
        /// </summary>
        private bool isSubDeathUsed;

        protected override void init()
        {
            base.init();
            Dispatcher.getInstance().addEventListener(GlobalEvent.ACTION_ATTACK_BACK, attackBackHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.TIME_SUB, timeSubHandler);
            GamePorxy.getInstance().px = transform.localPosition.x;
            GamePorxy.getInstance().py = transform.localPosition.y;
            // Rest: each arrival is a save point, and it heals.
            if (GamePorxy.getInstance().heroVO.isSaveHF)
            {
                GamePorxy.getInstance().heroVO.hp = GamePorxy.getInstance().heroVO.maxHp;
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.CHANGE_HP);
            }
            GamePorxy.getInstance().saveGame();
        }

        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.ACTION_ATTACK_BACK, attackBackHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.TIME_SUB, timeSubHandler);
        }

        /// <summary>
        /// Reads the bound keys; called by HeroControl each frame while the hero may be
        /// controlled.
        /// </summary>
        public void ctrUpdate()
        {
            HeroVO vo = GamePorxy.getInstance().heroVO;
            isLeftMove = Input.GetKey(HeroControl.toKeyCode(vo.key_moveL));
            isRightMove = Input.GetKey(HeroControl.toKeyCode(vo.key_moveR));
            isUp = Input.GetKey(HeroControl.toKeyCode(vo.key_moveU));
            isDown = Input.GetKey(HeroControl.toKeyCode(vo.key_moveD));
            if (Input.GetKeyDown(HeroControl.toKeyCode(vo.key_jump)))
            {
                if (isDown && !isFly && !isMayDownJump && !isSwim)
                {
                    if (vo.isRoll && !isRoll)
                    {
                        roll();
                    }
                }
                else if (!isFly || wallTouch || isSwim)
                {
                    jumpHandler();
                }
                else if (vo.isTowJump && !isJump2)
                {
                    // The second jump starts from a standstill, like the first.
                    isJump2 = true;
                    isJump = false;
                    GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 0);
                    jumpHandler();
                }
            }
            if (Input.GetKeyUp(HeroControl.toKeyCode(vo.key_jump)))
            {
                jumpOverHandler();
            }
            KeyCode attack = HeroControl.toKeyCode(vo.key_attack);
            if (Input.GetKeyDown(attack))
            {
                attackHold = 0;
                if (isUp && vo.isJNP && vo.mp >= 1)
                {
                    jnpAttack();
                }
                else if (isFly && isDown && vo.isDownAttack)
                {
                    downAttack();
                }
                else
                {
                    slashAttack(new Vector3(transform.eulerAngles.y == 180 ? -0.6f : 0.6f, 0.6f, 0));
                }
            }
            else if (Input.GetKey(attack) && attackHold >= 0)
            {
                attackHold += Time.deltaTime;
            }
            if (Input.GetKeyUp(attack))
            {
                if (attackHold >= 0.5f && vo.isChonji)
                {
                    charge();
                }
                attackHold = -1;
            }
            if (Input.GetKeyDown(HeroControl.toKeyCode(vo.key_ss)) && vo.isKuwu)
            {
                if (GamePorxy.getInstance().hasKuwu)
                {
                    GamePorxy.getInstance().hasKuwu = false;
                    CreatUI.getInstance().creatObj("rzItem/kuwu", transform.parent);
                }
                else
                {
                    Dispatcher.getInstance().dispatchEvent(GlobalEvent.CTR_KUWU);
                }
            }
            if (Input.GetKeyDown(HeroControl.toKeyCode(vo.key_hd)) && vo.isChangeHD)
            {
                changeHD();
            }
            if (Input.GetKeyDown(HeroControl.toKeyCode(vo.key_esc)))
            {
                // ExitUIMediator gives control back and restores the time scale when it closes.
                CreatUI.getInstance().creatPanel("ui/exitPanel", "map_" + GamePorxy.getInstance().mapId + "(Clone)/UI Root/Camera");
                Time.timeScale = 0;
                notCtr = true;
            }
        }

        /// <summary>
        /// The slash "dg_1", which DaoguangMediator keeps at offset from the hero: twice as long
        /// with the long slash, over in half the time with the quick slash.
        /// </summary>
        private void slashAttack(Vector3 offset)
        {
            if (isAttack)
            {
                return;
            }
            isAttack = true;
            slash = CreatUI.getInstance().creatObj("eff/dg", transform.parent);
            slash.name = "dg_1";
            if (GamePorxy.getInstance().heroVO.isLongAttack)
            {
                slash.transform.localScale = new Vector3(2, 1, 1);
                offset.x *= 2;
            }
            slash.transform.eulerAngles = transform.eulerAngles;
            slash.GetComponent<DaoguangMediator>().Offset = offset;
            slash.transform.localPosition = transform.localPosition + offset;
            CreatUI.getInstance().creatObj("sounds/bb_attack", transform.parent.parent);
            animation.state.SetAnimation(0, "attack1", false);
            previousState = PlayerStates.hit;
            invoke(attackOverHandler, GamePorxy.getInstance().heroVO.isAttackSpeed ? 0.1f : 0.2f);
        }

        private void attackOverHandler(object obj)
        {
            isAttack = false;
            if (!isDownAttack && slash != null)
            {
                Destroy(slash);
            }
        }

        /// <summary>
        /// A slash under the feet that lasts until the hero lands.
        /// </summary>
        private void downAttack()
        {
            if (isAttack || isDownAttack)
            {
                return;
            }
            isDownAttack = true;
            slashAttack(new Vector3(0, -0.2f, 0));
        }

        private void downAttackOver()
        {
            isDownAttack = false;
            if (slash != null)
            {
                Destroy(slash);
            }
        }

        /// <summary>
        /// A dash forward; monsters touched on the way are hurt.
        /// </summary>
        private void charge()
        {
            isCF = true;
            isRightCF = transform.eulerAngles.y != 180;
            isLeftCF = !isRightCF;
            invoke(chargeOverHandler, GamePorxy.getInstance().heroVO.isChonLong ? 0.6f : 0.3f);
        }

        private void chargeOverHandler(object obj)
        {
            isCF = false;
            isRightCF = false;
            isLeftCF = false;
        }

        /// <summary>
        /// For 1 mp, "jnp_1" round the hero for 0.2 s: whatever it touches dies.
        /// </summary>
        private void jnpAttack()
        {
            GamePorxy.getInstance().heroVO.mp--;
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.CHANGE_MP);
            GameObject jnp = CreatUI.getInstance().creatObj("eff/jnp", transform.parent);
            jnp.name = "jnp_1";
            jnp.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f, 0);
            invoke(jnpOverHandler, 0.2f, jnp);
        }

        private void jnpOverHandler(object obj)
        {
            Destroy((GameObject)obj);
        }

        /// <summary>
        /// The shadow form: on for 1 mp, off again for free. It flies, with no gravity.
        /// </summary>
        private void changeHD()
        {
            HeroVO vo = GamePorxy.getInstance().heroVO;
            if (!isHD && vo.mp < 1)
            {
                return;
            }
            if (!isHD)
            {
                vo.mp--;
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.CHANGE_MP);
            }
            isHD = !isHD;
            hd.SetActive(isHD);
            GetComponent<Rigidbody2D>().gravityScale = isHD ? 0 : 5;
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }

        /// <summary>
        /// A slash has landed: a small step back and a short shake.
        /// </summary>
        private void attackBackHandler(GEvent evt)
        {
            transform.position -= new Vector3(transform.eulerAngles.y == 180 ? -0.1f : 0.1f, 0);
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.ZHENGPING, 2);
        }

        /// <summary>
        /// A deflected bullet takes a second off the mp refill.
        /// </summary>
        private void timeSubHandler(GEvent evt)
        {
            GamePorxy.getInstance().addMpTime -= 10;
        }

        /// <summary>
        /// Hurts the hero: heroVO.hp falls, then a short invulnerability. At 0 the hero dies, and
        /// after the fade comes back with full hp and mp.
        /// </summary>
        public override void subHp(int hp = 1)
        {
            if (isWudi || isDeath)
            {
                return;
            }
            HeroVO vo = GamePorxy.getInstance().heroVO;
            vo.hp -= hp;
            if (vo.hp <= 0 && vo.isSubDeath && !isSubDeathUsed)
            {
                // Last stand: the first deadly blow on a map leaves 1 hp.
                isSubDeathUsed = true;
                vo.hp = 1;
            }
            if (vo.hp < 0)
            {
                vo.hp = 0;
            }
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.CHANGE_HP);
            CreatUI.getInstance().creatObj("rzItem/hitObj", transform.parent).transform.localPosition = transform.localPosition + new Vector3(0, 0.6f);
            if (vo.hp == 0)
            {
                isDeath = true;
                notCtr = true;
                animation.state.SetAnimation(0, "death", false);
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.MY_DEATH);
                invoke(reLifeHandler, 4f);
                return;
            }
            isWudi = true;
            animation.state.SetAnimation(0, "hit1", false);
            previousState = PlayerStates.hit;
            invoke(wudiOverHandler, wudiTime);
        }

        private void wudiOverHandler(object obj)
        {
            isWudi = false;
        }

        private void reLifeHandler(object obj)
        {
            HeroVO vo = GamePorxy.getInstance().heroVO;
            vo.hp = vo.maxHp;
            vo.mp = vo.maxMp;
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.RE_LIFE);
        }

        /// <summary>
        /// Lets go of the vine, as jumpHandler does.
        /// </summary>
        public void wallTouchHandler()
        {
            wallTouch = false;
            GetComponent<Rigidbody2D>().gravityScale = 5;
        }

        private void roll()
        {
            isRoll = true;
            currentState = PlayerStates.rolling;
            invoke(rollOverHandler, 0.5f);
        }

        private void rollOverHandler(object obj)
        {
            isRoll = false;
            currentState = PlayerStates.idle;
        }

        protected override void gameUpdate()
        {
            addMpUpdate();
            if (isDeath)
            {
                return;
            }
            swimUpdate();
            if ((isRoll || isCF) && !notCtr)
            {
                fourPoint();
                float dir = transform.eulerAngles.y == 180 ? -1 : 1;
                transform.position += new Vector3(dir * nowSpeed * (isCF ? 3 : 1.5f) * Time.deltaTime, 0);
                if (currentState != previousState)
                {
                    SetAnimation();
                }
                previousState = currentState;
                return;
            }
            base.gameUpdate();
        }

        /// <summary>
        /// While mp is below maxMp, addMpTime counts down in tenths of a second from reMpTime;
        /// at 0 one mp comes back.
        /// </summary>
        private void addMpUpdate()
        {
            HeroVO vo = GamePorxy.getInstance().heroVO;
            if (vo.mp >= vo.maxMp)
            {
                mpTime = 0;
                GamePorxy.getInstance().addMpTime = vo.reMpTime;
                return;
            }
            mpTime += Time.deltaTime;
            while (mpTime >= 0.1f)
            {
                mpTime -= 0.1f;
                GamePorxy.getInstance().addMpTime--;
            }
            if (GamePorxy.getInstance().addMpTime <= 0)
            {
                vo.mp++;
                GamePorxy.getInstance().addMpTime = vo.reMpTime;
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.CHANGE_MP);
            }
        }

        /// <summary>
        /// In water (a collider on swimLayer round the body) the hero swims and does not fall.
        /// </summary>
        private void swimUpdate()
        {
            bool swim = Physics2D.OverlapCircle(transform.position + new Vector3(0, 0.6f), 0.3f, swimLayer);
            if (swim != isSwim && !wallTouch && !isHD)
            {
                GetComponent<Rigidbody2D>().gravityScale = swim ? 0 : 5;
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
            isSwim = swim;
        }

        /// <summary>
        /// A wall or vine (qiang) caught in the air with heroVO.isWall holds the hero.
        /// </summary>
        protected override void OnCollisionStay2D(Collision2D coll)
        {
            base.OnCollisionStay2D(coll);
            if (isDownAttack && !isFly)
            {
                downAttackOver();
            }
            if (coll.gameObject.name.Split('_')[0] == "qiang" && isFly && !wallTouch && !isDeath && GamePorxy.getInstance().heroVO.isWall)
            {
                wallTouch = true;
                isJump = false;
                GetComponent<Rigidbody2D>().gravityScale = 0;
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
        }

        protected override void OnCollisionExit2D(Collision2D coll)
        {
            base.OnCollisionExit2D(coll);
            if (coll.gameObject.name.Split('_')[0] == "qiang" && wallTouch)
            {
                wallTouchHandler();
            }
        }
    }
}
