/*
 * Runs a projectile launched beside the player that flies horizontally until it sticks to a floor,
 * then lets the player teleport onto it for a short window. init gives it the kuwu name prefix,
 * picks a direction from the player's facing and wall contact, and reparents it beside the map
 * camera. gameUpdate moves it at 12 units per second and checks camLayer and effLayer each frame,
 * while contacts remove it or stop it on a floor. While it is stopped, CTR_KUWU hides the player
 * and moves them onto it 0.3 s later; remove waits out that gap through the player's notCtr flag.
 */
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class KuwuMediator : GameBaseMediator
    {
        private float nowSpeed = 12f;
        public bool isleft = true;
        private bool isStop;
        public GameObject sprite;
        public GameObject jt;
        private bool isOutCam;
        public LayerMask camLayer;
        public LayerMask effLayer;
        private bool isJTLeft;
        private int jtIndex;
        private GameObject monster;
        public bool isMy = true;
        protected override void init()
        {
            jt.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            // Other handlers react to this object by matching the kuwu prefix of this name.
            gameObject.name = "kuwu_1";
            CreatUI.getInstance().creatObj("sounds/bb_kuwu", transform.parent.parent);
            // With isMy false, placement and reparenting are skipped, and the position and isleft
            // stay as they are.
            if (isMy)
            {
                // Touching a wall reverses the usual rule: facing y 0 normally launches right, but
                // against a wall it launches left.
                if (GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().wallTouch)
                {
                    if (GamePorxy.getInstance().myPlyer.transform.eulerAngles.y == 0f)
                    {
                        isleft = true;
                    }
                    else
                    {
                        isleft = false;
                    }
                }
                else
                {
                    if (GamePorxy.getInstance().myPlyer.transform.eulerAngles.y == 0f)
                    {
                        isleft = false;
                    }
                    else
                    {
                        isleft = true;
                    }
                }
                if (isleft)
                {
                    transform.eulerAngles = new Vector3(0, 180f, 0f);
                    // Either side starts 0.7 above the player and 0.6 to the side; for a player at
                    // (10, 2) a left launch starts at (9.4, 2.7).
                    transform.position = GamePorxy.getInstance().myPlyer.transform.position - new Vector3(0.6f, -0.7f, 0);
                }
                else
                {
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    transform.position = GamePorxy.getInstance().myPlyer.transform.position + new Vector3(0.6f, 0.7f, 0);
                }
                if (GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isDown)
                {
                    // While the player's isDown is set, it starts 0.4 lower.
                    transform.position -= new Vector3(0, 0.4f, 0f);
                }
                // Reparented to the parent of the current map's camera; with mapId 2 the searched
                // path is map_2(Clone)/Main Camera, and Find returns null if no such object
                // exists.
                transform.parent = GameObject.Find("map_" + GamePorxy.getInstance().mapId + "(Clone)/Main Camera").transform.parent;
            }
            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_KUWU, moveKuwuHandler);
            invoke(moveJT, 0.1f);
        }

        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_KUWU, moveKuwuHandler);
        }

        /// <summary>
        /// Slides jt 0.03 every 0.1 s back and forth over a 10-step range for as long as the object
        /// lives.
        /// </summary>
        private void moveJT(object obj)
        {
            if (isJTLeft)
            {
                jtIndex--;
                jt.transform.localPosition -= new Vector3(0.03f, 0f, 0f);
                if (jtIndex <= 0)
                {
                    isJTLeft = false;
                }
            }
            else
            {
                jtIndex++;
                jt.transform.localPosition += new Vector3(0.03f, 0f, 0f);
                if (jtIndex >= 10)
                {
                    isJTLeft = true;
                }
            }
            invoke(moveJT, 0.1f);
        }

        private void moveKuwuHandler(GEvent evt)
        {
            // Teleporting only works after the projectile has stuck to a floor.
            if (isStop == false)
            {
                return;
            }
            GameObject obj = CreatUI.getInstance().creatObj("eff/boss_remove", transform.parent);
            obj.transform.eulerAngles = transform.eulerAngles;
            obj.transform.position = GamePorxy.getInstance().myPlyer.transform.position + new Vector3(0, 0.6f, 0);
            CreatUI.getInstance().creatObj("sounds/bb_pong", transform.parent.parent);

            // isWudi and notCtr stay set and the skeleton stays invisible for the 0.3 s until
            // showPlay; notCtr also keeps remove from destroying this object in that gap,
            // including the scheduled 1.5 s removal.
            GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isWudi = true;
            GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().notCtr = true;
            GamePorxy.getInstance().myPlyer.GetComponent<SkeletonAnimation>().Skeleton.A = 0f;

            GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().wallTouchHandler();
            invoke(showPlay, 0.3f);
        }

        private void showPlay(object obj)
        {
            GamePorxy.getInstance().myPlyer.transform.eulerAngles = transform.eulerAngles;
            // Subtracting 0.7 undoes the height offset added at launch, so the player arrives
            // level with the point they fired from.
            GamePorxy.getInstance().myPlyer.transform.position = transform.position - new Vector3(0, 0.7f, 0);
            // notCtr is cleared before the remove call below so that call actually destroys the
            // object.
            GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().notCtr = false;
            GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isWudi = false;
            GameObject eff = CreatUI.getInstance().creatObj("eff/boss_remove", transform.parent);
            eff.transform.eulerAngles = transform.eulerAngles;
            eff.transform.position = GamePorxy.getInstance().myPlyer.transform.position + new Vector3(0, 0.6f, 0);
            CreatUI.getInstance().creatObj("sounds/bb_pong", transform.parent.parent);
            GamePorxy.getInstance().myPlyer.GetComponent<SkeletonAnimation>().Skeleton.A = 1f;

            remove();
        }

        protected override void gameUpdate()
        {
            // Runs before the isStop check so that leaving the camera area removes even a stuck
            // projectile.
            outCam();
            if (isStop)
            {
                return;
            }
            if (isleft)
            {
                transform.position -= new Vector3(nowSpeed * Time.deltaTime, 0f, 0f);
            }
            else
            {
                transform.position += new Vector3(nowSpeed * Time.deltaTime, 0f, 0f);
            }

        }

        /// <summary>
        /// The object parameter lets invoke schedule this method directly.
        /// </summary>
        public void remove(object obj = null)
        {
            // hasKuwu is set on every call, including calls that return without destroying.
            GamePorxy.getInstance().hasKuwu = true;
            if (GamePorxy.getInstance().myPlyer != null)
            {
                if (GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().notCtr)
                {
                    return;
                }
            }
            Destroy(gameObject);
        }

        protected void OnCollisionStay2D(Collision2D coll)
        {
            string[] collider = coll.gameObject.name.Split('_');
            if (collider[0] == "qiang")
            {
                remove();
            }
            else if (collider[0] == "cam")
            {
                remove();
            }
            else if (collider[0] == "jiya")
            {
                remove();
            }
            else if (collider[0] == "m")
            {
                // Remembering the last monster keeps repeated stay callbacks from hitting it again
                // while remove is held off by notCtr; each new monster takes 2 damage and has its
                // left and right move flags cleared.
                if (monster != coll.gameObject)
                {
                    monster = coll.gameObject;
                    coll.gameObject.GetComponent<ObjBaseMediator>().subHp(2);
                    coll.gameObject.GetComponent<ObjBaseMediator>().isLeftMove = false;
                    coll.gameObject.GetComponent<ObjBaseMediator>().isRightMove = false;
                    remove();
                }
            }
            // The checks above apply even while stuck; the floor logic below only runs for a
            // moving projectile.
            if (isStop)
            {
                return;
            }

            if (collider[0] == "floor")
            {
                if (collider[1] == "upDownMove")
                {
                    remove();
                    return;
                }
                if (collider[1] == "autoFloor")
                {
                    remove();
                    return;
                }
                // On landing it backs off 0.2 against its flight direction, in local space.
                if (isleft)
                {
                    transform.localPosition += new Vector3(0.2f, 0f, 0f);
                }
                else
                {
                    transform.localPosition -= new Vector3(0.2f, 0f, 0f);
                }
                // Showing jt marks the 1.5 s window in which CTR_KUWU can teleport the player.
                jt.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                isStop = true;
                invoke(remove, 1.5f);
                // The sprite blinks off and on twice in the last 0.4 s before removal.
                invoke(unshow, 1.1f);
                invoke(show, 1.2f);
                invoke(unshow, 1.3f);
                invoke(show, 1.4f);
            }
        }

        private void outCam()
        {
            // The overlap returns a collider, which converts to true when any collider on the mask
            // lies within 0.1 of the centre.
            isOutCam = Physics2D.OverlapCircle(transform.position, 0.1f, camLayer);
            if (isOutCam)
            {
                remove();
            }
            isOutCam = Physics2D.OverlapCircle(transform.position, 0.1f, effLayer);
            if (isOutCam)
            {
                remove();
            }
        }

        private void unshow(object obj)
        {
            sprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        }

        private void show(object obj)
        {
            sprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        }
    }
}
