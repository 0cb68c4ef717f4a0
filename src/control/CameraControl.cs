/*
 * Moves a camera after the player on each update, easing toward the player's position plus a fixed
 * offset and clamping it inside one of five bound sets picked from where the player stands.
 * Dispatcher events drive the rest: CAMERA_INIT starts following, TALK_START halts it and steps
 * the camera down before dispatching TALK, and JUQING_OVER steps it back and returns control to
 * the player's HeroControl. Three counters set by events add short shakes along z, y and x after
 * the follow step. The world positions of four marker objects are copied into GamePorxy on every
 * update.
 */
using UnityEngine;
using Assets.scripts.mediators;
using Assets.scripts.ievent;
using Assets.scripts.@global;
namespace Assets.scripts.control
{
    class CameraControl : GameBaseMediator
    {
        public float camSpeed = 2;
        /// <summary>
        /// Starts true, so the camera does not follow until CAMERA_INIT clears it; talk sequences
        /// set it again to hold the camera still.
        /// </summary>
        private bool isStopPoint = true;
        /// <summary>
        /// Applied between player and camera by initOffset; the default places the camera 17 units
        /// toward negative z from the player.
        /// </summary>
        public Vector3 pyOffset = new Vector3(0, 0, -17);
        /// <summary>
        /// Picks the diagonal of the talk steps: true moves down-left, false moves down-right, and
        /// camMoveUp mirrors the same choice.
        /// </summary>
        public bool isJqDownLeft = true;

        private Vector3 Offset;
        /// <summary>
        /// Shake counters for z, y and x; each update spends one step of each, and while the x
        /// counter is nonzero following is skipped.
        /// </summary>
        private int zhengpingNum = 0;
        private int fyZhengpingNum = 0;
        private int zhengpingNum3 = 0;
        private Camera mainCamera;

        /// <summary>
        /// Default camera bounds, used when no threshold zone matches in setPos.
        /// </summary>
        public float up;
        public float left;
        public float right;
        public float down;

        private float _up;
        private float _left;
        private float _right;
        private float _down;


        /// <summary>
        /// Threshold zone: when uY is nonzero and the player's local y is at or above it, the four
        /// uY_ values replace the default bounds. The dY, lx and rx groups work the same way for y
        /// at or below, x at or below and x at or above.
        /// </summary>
        public float uY;
        public float uY_up;
        public float uY_left;
        public float uY_right;
        public float uY_down;

        public float dY;
        public float dY_up;
        public float dY_left;
        public float dY_right;
        public float dY_down;

        public float lx;
        public float lx_up;
        public float lx_left;
        public float lx_right;
        public float lx_down;
        
        public float rx;
        public float rx_up;
        public float rx_left;
        public float rx_right;
        public float rx_down;

        /// <summary>
        /// Marker objects whose world positions are published to GamePorxy as upY, downY, leftX and
        /// rightX on each update.
        /// </summary>
        public GameObject upObj;
        public GameObject leftObj;
        public GameObject rightObj;
        public GameObject downObj;

        public bool isMove;
        private Vector3 tar;

        protected override void init()
        {
            mainCamera = GetComponent<Camera>();
            Dispatcher.getInstance().addEventListener(GlobalEvent.CAMERA_INIT, initOffset);

            Dispatcher.getInstance().addEventListener(GlobalEvent.TALK_START, talkHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.JUQING_OVER, juqingOverHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.ZHENGPING, zhengpingHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.FYZHENGPING, fyZhengpingHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.ZHENGPING3, zhengping3Handler);
        }

        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CAMERA_INIT, initOffset);

            Dispatcher.getInstance().removeEventListener(GlobalEvent.TALK_START, talkHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.JUQING_OVER, juqingOverHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.ZHENGPING, zhengpingHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.FYZHENGPING, fyZhengpingHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.ZHENGPING3, zhengping3Handler);
        }

        /// <summary>
        /// Chooses the active bounds from the player's local position, checking zones in the order
        /// uY, dY, lx, rx; with uY = 5, lx = -3 and the player at (-4, 6), the uY bounds win. A
        /// zero threshold turns its zone off.
        /// </summary>
        private void setPos()
        {
            if (GamePorxy.getInstance().myPlyer == null)
                return;

            if (uY != 0 && GamePorxy.getInstance().myPlyer.transform.localPosition.y >= uY)
            {
                _up = uY_up;
                _left = uY_left;
                _right = uY_right;
                _down = uY_down;
            }else if (dY != 0 && GamePorxy.getInstance().myPlyer.transform.localPosition.y <= dY)
            {
                _up = dY_up;
                _left = dY_left;
                _right = dY_right;
                _down = dY_down;
            }else if (lx != 0 && GamePorxy.getInstance().myPlyer.transform.localPosition.x <= lx)
            {
                _up = lx_up;
                _left = lx_left;
                _right = lx_right;
                _down = lx_down;
            }else if (rx != 0 && GamePorxy.getInstance().myPlyer.transform.localPosition.x >= rx)
            {
                _up = rx_up;
                _left = rx_left;
                _right = rx_right;
                _down = rx_down;
            }else
            {
                _up = up;
                _left = left;
                _right = right;
                _down = down;
            }
        }
        

        private void talkHandler(GEvent evt)
        {
            //镜头下移
            isStopPoint = true;
            // Resets the step count so that camMoveUp later undoes exactly the steps taken here.
            moveDownCamindex = 0;
            invoke(camMoveDown, 0.1f);
        }


        private int moveDownCamindex = 0;
        private void camMoveDown(object obj)
        {
            // Five steps of 0.2, one per invoke with delay 0.1, move the camera 1 unit on each
            // axis in total before TALK is dispatched.
            if(moveDownCamindex<5)
            {
                moveDownCamindex++;
                if (isJqDownLeft == true)
                {
                    transform.localPosition += new Vector3(-0.2f, -0.2f, 0);
                }else
                {
                    transform.localPosition += new Vector3(0.2f, - 0.2f, 0);
                }
                  
                invoke(camMoveDown, 0.1f);
                return;
            }
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.TALK);
        }

        private void juqingOverHandler(GEvent evt)
        {
            invoke(camMoveUp, 0.1f);
        }
        private void camMoveUp(object obj)
        {
            // Counts back down from moveDownCamindex, so only the steps actually taken are
            // reversed.
            if (moveDownCamindex > 0)
            {
                moveDownCamindex--;
                if(isJqDownLeft == true)
                {
                    transform.localPosition += new Vector3(0.2f, 0.2f, 0);
                }else
                {
                    transform.localPosition += new Vector3(-0.2f, 0.2f, 0);
                }
                
                invoke(camMoveUp, 0.1f);
                return;
            }
            // Following resumes and the player regains control only after every step has been
            // undone.
            isStopPoint = false;
            GamePorxy.getInstance().myPlyer.GetComponent<HeroControl>().isCtr = true;
        }

        /**
        * 初始化摄像机偏移
        */
        private void initOffset(GEvent evt)
        {
            isStopPoint = false;
            // Snaps the camera to the player plus pyOffset, so Offset below ends up equal to
            // pyOffset, which is (0, 0, -17) by default.
            mainCamera.transform.position = GamePorxy.getInstance().myPlyer.transform.position + pyOffset;
            Offset = mainCamera.transform.position - GamePorxy.getInstance().myPlyer.transform.position;
        }

        private void moveToStopPointOver(GEvent evt)
        {
            isStopPoint = false;
        }

        protected override void gameUpdate()
        {
            if (GamePorxy.getInstance().myPlyer == null)
                return;

            setPos();

            // A running x shake skips following, so the lerp does not pull the shaken camera back
            // within the same update.
            if(zhengpingNum3 == 0)
                camGensui();

            GamePorxy.getInstance().upY = upObj.transform.position.y;
            GamePorxy.getInstance().downY = downObj.transform.position.y;
            GamePorxy.getInstance().leftX = leftObj.transform.position.x;
            GamePorxy.getInstance().rightX = rightObj.transform.position.x;

            // Shakes run after following and clamping, so their offsets are applied on top of the
            // bounded position.
            zd1();
            zd2();
            zd3();
        }

        private void camGensui()
        {
            if (isStopPoint)
                return;
            if ((GamePorxy.getInstance().myPlyer == null))
                return;
            Vector3 point = GamePorxy.getInstance().myPlyer.transform.position + Offset;
            // Moves the fraction camSpeed * deltaTime of the remaining distance: camSpeed 2 and
            // deltaTime 0.02 cover 4% per update, which gives an eased approach rather than a
            // fixed speed.
            mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, point, camSpeed * Time.deltaTime);


            // Clamps compare the world position against the bounds chosen by setPos; y is clamped
            // first, then x.
            if(mainCamera.transform.position.y > _up)
            {
                mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, _up, mainCamera.transform.position.z);
            }else if(mainCamera.transform.position.y < _down)
            {
                mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, _down, mainCamera.transform.position.z);
            }
            if(mainCamera.transform.position.x > _right)
            {
                mainCamera.transform.position = new Vector3(_right, mainCamera.transform.position.y, mainCamera.transform.position.z);
                return;
            }else if(mainCamera.transform.position.x < _left)
            {
                mainCamera.transform.position = new Vector3(_left, mainCamera.transform.position.y, mainCamera.transform.position.z);
            }
           
        }

        /**
         *      我方打击感
         */
        private void zd1()
        {
            if (zhengpingNum > 0)
            {
                zhengpingNum--;
                // The sign follows the remaining count: starting from 4, the steps are +0.5, -0.5,
                // +0.5, -0.5 along z and end where they began, while a start of 3 leaves a net
                // -0.5.
                if (zhengpingNum % 2 == 0)
                {
                    mainCamera.transform.position -= new Vector3(0, 0, 0.5f);
                }
                else
                {
                    mainCamera.transform.position += new Vector3(0, 0, 0.5f);
                }
            }
        }
        private void zd2()
        {
            if (fyZhengpingNum > 0)
            {
                fyZhengpingNum--;
                // Same alternation as zd1, along y in steps of 0.1.
                if (fyZhengpingNum % 2 == 0)
                {
                    mainCamera.transform.position -= new Vector3(0, 0.1f, 0);
                }
                else
                {
                    mainCamera.transform.position += new Vector3(0, 0.1f, 0);
                }
            }
        }

        private void zd3()
        {
            if (zhengpingNum3 > 0)
            {
                zhengpingNum3--;
                // Same alternation along x in steps of 0.2; following stays off until this counter
                // reaches zero.
                if (zhengpingNum3 % 2 == 0)
                {
                    mainCamera.transform.position -= new Vector3(0.2f, 0, 0);
                }
                else
                {
                    mainCamera.transform.position += new Vector3(0.2f, 0, 0);
                }
            }
        }

        private void zhengpingHandler(GEvent evt)
        {
            // evt.data must be a boxed int; the new value replaces any shake still in progress
            // rather than adding to it.
            zhengpingNum = (int)evt.data;
            //脚步声
            CreatUI.getInstance().creatObj("sounds/bb_jidi", this.transform.parent.parent);
        }
        private void fyZhengpingHandler(GEvent evt)
        {
            fyZhengpingNum = (int)evt.data;
            //脚步声
            CreatUI.getInstance().creatObj("sounds/bb_jidi", this.transform.parent.parent);
        }
        /// <summary>
        /// Each shake handler also spawns the same sound object under the camera's grandparent.
        /// </summary>
        private void zhengping3Handler(GEvent evt)
        {
            zhengpingNum3 = (int)evt.data;
            //脚步声
            CreatUI.getInstance().creatObj("sounds/bb_jidi", this.transform.parent.parent);
        }
    }
}
