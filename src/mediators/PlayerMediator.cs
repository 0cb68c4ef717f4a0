using Assets.scripts.ievent;
using Assets.scripts.model;
using Spine.Unity;
using UnityEngine;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// The hero. ObjBaseMediator moves it from the input flags, which HeroControl sets through
    /// ctrUpdate; this class adds the hero's health, mana, vine, water and roll.
    /// </summary>
    public class PlayerMediator : ObjBaseMediator
    {
        /// <summary>
        /// Seconds of invulnerability after a hit.
        /// </summary>
        private const float wudiTime = 1f;
        private float mpTime;

        protected override void init()
        {
            base.init();
            nowSpeed = 4.2f;
            GamePorxy.getInstance().px = transform.localPosition.x;
            GamePorxy.getInstance().py = transform.localPosition.y;
            GamePorxy.getInstance().saveGame();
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
            if (isRoll && !notCtr)
            {
                fourPoint();
                float dir = transform.eulerAngles.y == 180 ? -1 : 1;
                transform.position += new Vector3(dir * nowSpeed * 1.5f * Time.deltaTime, 0);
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
