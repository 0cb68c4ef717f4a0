/*
 * Runs a breakable object that changes its look as it is hit, spills drop items on each hit, and
 * stays gone on a map once broken. A hit is any collision with an object whose name is "dg" before
 * its first underscore; each hit shows the stage reached so far, tints the sprites and increments
 * index. Breaking is recorded in the shared gyDic under mapId_id, and init checks that entry so an
 * object already broken is removed on load.
 */
using Assets.scripts.ievent;
using Assets.scripts.global;
using UnityEngine;
using Assets.scripts.model;
using System;
using Assets.scripts.vo;

namespace Assets.scripts.mediators
{
    public class DayuMediator : GameBaseMediator
    {
        public int id;
        private int index = 0;
        public GameObject dy1;
        public GameObject dy2;
        public GameObject dy3;
        protected override void init()
        {
            if (GamePorxy.getInstance().gyDic.ContainsKey(GamePorxy.getInstance().mapId + "_" + id) && GamePorxy.getInstance().gyDic[GamePorxy.getInstance().mapId + "_" + id] == 1)
            {
                Destroy(gameObject);
                return;
            }
            showDayu();
        }
        private void showDayu()
        {
            // Four hits per stage: index 0 to 3 shows dy1, 4 to 7 shows dy2, 8 to 11 shows dy3.
            // Index 12 gives 3, which has no case, so the colours stay as they were.
            switch (index / 4)
            {
                case 0:
                    dy1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                    dy2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                    dy3.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                    break;
                case 1:
                    dy1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                    dy2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                    dy3.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                    break;
                case 2:
                    dy1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                    dy2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                    dy3.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                    break;
            }
        }
        protected override void gameUpdate()
        {
        }
        protected void OnCollisionEnter2D(Collision2D coll)
        {
            if (coll.gameObject.name.Split('_')[0] == "dg")
            {
                showDayu();
                // Lowers green and blue by 0.5 to give a red tint; colorBackHandler adds the same
                // amount back 0.1 s later.
                dy1.GetComponent<SpriteRenderer>().color -= new Color(0, 0.5f, 0.5f, 0);
                dy2.GetComponent<SpriteRenderer>().color -= new Color(0, 0.5f, 0.5f, 0);
                dy3.GetComponent<SpriteRenderer>().color -= new Color(0, 0.5f, 0.5f, 0);
                invoke(colorBackHandler, 0.1f);
                // showDayu ran before this increment, so the stage shown lags by one hit: the
                // fifth hit is the first to show dy2. Hits 4, 8 and 12 drop 9 items, hit 13 drops
                // 14 and breaks the object, and the rest drop 2 each, for 59 in all.
                index++;
                if (index == 13)
                {
                    dorpItem(14);
                    GamePorxy.getInstance().gyDic[GamePorxy.getInstance().mapId + "_" + id] = 1;
                    Destroy(gameObject);
                }
              else  if (index == 4 || index == 8 || index == 12)
                {
                    dorpItem(9);
                }else
                {
                    dorpItem(2);
                }
                
            }
        }
      private  void colorBackHandler(object obj)
        {
            dy1.GetComponent<SpriteRenderer>().color += new Color(0, 0.5f, 0.5f, 0);
            dy2.GetComponent<SpriteRenderer>().color += new Color(0, 0.5f, 0.5f, 0);
            dy3.GetComponent<SpriteRenderer>().color += new Color(0, 0.5f, 0.5f, 0);
        }
        /// <summary>
        /// Spawns num copies of dropItem1 under the same parent, at half scale and 0.6 above this
        /// object's position.
        /// </summary>
        private void dorpItem(int num)
        {
            for (int i = 0; i < num; i++)
            {
                GameObject go = CreatUI.getInstance().creatObj("rzItem/dropItem1", transform.parent);
                go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                go.transform.localPosition = transform.localPosition + new Vector3(0, 0.6f, 0);
            }
        }
    }
}
