/*
 * Shop entrance that shows its showObjArr objects while the player is in contact and hides them
 * when that contact ends. A CTR_UP event during contact, while time is not frozen, builds the
 * "map/shop" scene under the entrance's grandparent and destroys the entrance's parent.
 */
using Assets.scripts.lite;
using Assets.scripts.model;
using Assets.scripts.vo;

using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
    public class CSShopMediator : GameBaseMediator
    {
        /// <summary>
        /// 商店出现的跟随物
        /// </summary>
        public GameObject[] showObjArr;
        private bool isShow = false;

        protected override void init()
        {
            // The shown objects start hidden, and only player contact turns them on.
            for (int i = 0, len = showObjArr.Length; i < len; i++)
            {
                showObjArr[i].SetActive(false);
            }
            isShow = false;

            Dispatcher.getInstance().addEventListener(GlobalEvent.CTR_UP,upHandler);
        }

        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CTR_UP, upHandler);
        }

        private void upHandler(GEvent evt)
        {
            // While timeScale is 0 the up input is ignored, so the shop cannot open while time is
            // frozen.
            if (Time.timeScale == 0)
            {
                return;
            }
            if (isShow)
            {
                //进商店
                CreatUI.getInstance().creatScene("map/shop").transform.parent = base.transform.parent.parent;
                Destroy(base.transform.parent.gameObject);
            }
        }

        protected void OnCollisionStay2D(Collision2D coll)
        {
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject==GamePorxy.getInstance().myPlyer.gameObject)
            {
                for (int i = 0, len = showObjArr.Length; i < len; i++)
                {
                    showObjArr[i].SetActive(true);
                }
                if (!isShow) { isShow = true; }
            }
        }

        protected void OnCollisionExit2D(Collision2D coll)
        {
            if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
            {
                for (int i = 0, len = showObjArr.Length; i < len; i++)
                {
                    showObjArr[i].SetActive(false);
                }
                if (isShow) { isShow = false; }
            }
        }

        protected override void gameUpdate()
        {
        }
    }
}
