/*
 * Runs one map. init builds the main panel under map_{mapId}(Clone)/UI Root/Camera, starts music
 * chosen from mapId, and subscribes five Dispatcher events. It then stages setup through invoke:
 * creatHero at 0.05, then initCtr and initMap at 0.1. Each frame chuansong checks the portals in
 * csArr; standing within 0.6 of one whose paired csMapIdArr entry is not negative blacks out the
 * hei panel, and nextMap then stores the target mapId and destroys transform.parent. Shared state
 * such as mapId, posId, px, py and myPlyer lives in GamePorxy.getInstance().
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.scripts.model;
using Assets.scripts.util;
using Assets.scripts.events;
using Assets.scripts.vo;
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.userdata;
using UnityEngine.SceneManagement;

namespace Assets.scripts.mediators
{
    /**
     * 游戏主场景关联	
     */ 
    public class SceneMediator : GameBaseMediator
    {
        /// <summary>
        /// These are the portals. csMapIdArr is a parallel array holding each portal's target
        /// mapId, and a negative entry closes that portal. Indexes 0 and 1 are the two ends that
        /// posId refers to.
        /// </summary>
        public GameObject[] csArr;
        public int[] csMapIdArr;
        /// <summary>
        /// Full-screen cover: its UIPanel alpha is set to 1 on leaving, reset to 0 in initMap, and
        /// raised step by step by alphaHei after death.
        /// </summary>
        public GameObject hei;
        /// <summary>
        /// Set once a portal fires, so chuansong cannot trigger again before the map is destroyed.
        /// </summary>
        protected bool isNext;
        public int juqingId;
        public GameObject jgObj;
        /// <summary>
        /// talkNum counts finished talks and selects the talk{mapId}_{talkNum}_ rows; isTalk blocks
        /// a new talk while one is running.
        /// </summary>
        private int talkNum;
        private bool isTalk;

        protected override void init()
        {
            CreatUI.getInstance().creatPanel("ui/mainPanel", "map_" + GamePorxy.getInstance().mapId + "(Clone)/UI Root/Camera");

            GameObject bj;
            // First match wins: 0 or 800 gives feng; mapId % 100 == 12 gives boss (312, and 12
            // itself). Below 800 gives s plus the hundreds digit by integer division (305 gives
            // s3). 6000 gives boss, and anything else gives s0.
            if (GamePorxy.getInstance().mapId == 0 || GamePorxy.getInstance().mapId == 800)
            {
                bj = CreatUI.getInstance().creatScene("music/feng");
            }
            else if (GamePorxy.getInstance().mapId % 100 == 12)
            {
                bj = CreatUI.getInstance().creatScene("music/boss");
            }
            else if (GamePorxy.getInstance().mapId < 800)
            {
                bj = CreatUI.getInstance().creatScene("music/s" + GamePorxy.getInstance().mapId / 100);
            }
            else if (GamePorxy.getInstance().mapId == 6000)
            {
                bj = CreatUI.getInstance().creatScene("music/boss");
            }
            else
            {
                bj = CreatUI.getInstance().creatScene("music/s0");
            }
            // The music sits under the grandparent, outside transform.parent, so the Destroy of
            // transform.parent.gameObject in nextMap and reLifeHandler does not take it along.
            bj.transform.parent = transform.parent.parent;

            // Each listener added here is removed in OnDestroy with the same method, so the two
            // lists must stay paired.
            Dispatcher.getInstance().addEventListener(GlobalEvent.JUQING_RUN, jqRunHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.TALK_OVER, talkOverHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.MY_DEATH, myDeathHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.RE_LIFE, reLifeHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.BOSS_DEATH, bossDeathHandler);

            initMapData();
            // creatHero must run before initCtr, which reads myPlyer's HeroControl.
            invoke(creatHero, 0.05f);
            invoke(initCtr, 0.1f);
            invoke(initMap, 0.1f);
        }

        /// <summary>
        /// Setting csMapIdArr[1] to −1 closes portal 1 until something such as bossDeathHandler
        /// writes a target. Maps that reach these rules need at least two entries.
        /// </summary>
        protected virtual void initMapData()
        {

            //抽屉
            if (GamePorxy.getInstance().mapId == 800)
            {
                // On map 800, portal 1 stays closed unless the hero's isJNP flag is set.
                if (!GamePorxy.getInstance().heroVO.isJNP)
                {
                    csMapIdArr[1] = -1;
                }
            }
            //boss
            if (GamePorxy.getInstance().mapId % 100 == 12)
            {
                // Boss maps close portal 1 on entry; bossDeathHandler reopens it.
                csMapIdArr[1] = -1;
            }
            //最后一关
            if (GamePorxy.getInstance().mapId == 513)
            {
                // On map 513, jgObj is shown only when isDLC1 is set, so jgObj must be assigned
                // there.
                if (GamePorxy.getInstance().isDLC1)
                {
                    jgObj.SetActive(true);
                }
                else
                {
                    jgObj.SetActive(false);
                }
            }
        }

        public void OnDestroy()
        {
            deleteMapData();
            // Dispatcher.getInstance() outlives this object, so without these removals the
            // handlers would keep being called after the map is destroyed.
            Dispatcher.getInstance().removeEventListener(GlobalEvent.JUQING_RUN, jqRunHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.TALK_OVER, talkOverHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.MY_DEATH, myDeathHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.RE_LIFE, reLifeHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.BOSS_DEATH, bossDeathHandler);
        }



        /// <summary>
        /// Opens portal 1 toward the next chapter's first map: 12 to 101, 112 to 201, 212 to 301,
        /// 312 to 401, 412 to 501, 612 to 701, while 512 leads to 513. Map 712 starts the ending
        /// instead, and other mapIds change nothing.
        /// </summary>
        protected virtual void bossDeathHandler(GEvent evt)
        {

            if (GamePorxy.getInstance().mapId == 12)
            {
                csMapIdArr[1] = 101;
            }
            if (GamePorxy.getInstance().mapId == 112)
            {
                csMapIdArr[1] = 201;
            }
            if (GamePorxy.getInstance().mapId == 212)
            {
                csMapIdArr[1] = 301;
            }
            if (GamePorxy.getInstance().mapId == 312)
            {
                csMapIdArr[1] = 401;
            }
            if (GamePorxy.getInstance().mapId == 412)
            {
                csMapIdArr[1] = 501;
            }
            if (GamePorxy.getInstance().mapId == 512)
            {
                csMapIdArr[1] = 513;
            }
            if (GamePorxy.getInstance().mapId == 612)
            {
                csMapIdArr[1] = 701;
            }
            // Twenty calls 0.1 apart each add 0.05 to jgObj's alpha, 20 × 0.05 = 1.0 in total. The
            // endCG scene then loads at 2.1.
            if (GamePorxy.getInstance().mapId == 712)
            {
                invoke(gameOverHandler, 0.1f);
                invoke(gameOverHandler, 0.2f);
                invoke(gameOverHandler, 0.3f);
                invoke(gameOverHandler, 0.4f);

                invoke(gameOverHandler, 0.5f);
                invoke(gameOverHandler, 0.6f);
                invoke(gameOverHandler, 0.7f);
                invoke(gameOverHandler, 0.8f);

                invoke(gameOverHandler, 0.9f);
                invoke(gameOverHandler, 1.0f);
                invoke(gameOverHandler, 1.1f);
                invoke(gameOverHandler, 1.2f);

                invoke(gameOverHandler, 1.3f);
                invoke(gameOverHandler, 1.4f);
                invoke(gameOverHandler, 1.5f);
                invoke(gameOverHandler, 1.6f);

                invoke(gameOverHandler, 1.7f);
                invoke(gameOverHandler, 1.8f);
                invoke(gameOverHandler, 1.9f);
                invoke(gameOverHandler, 2.0f);

                invoke(gameOverUI, 2.1f);
            }
        }

        void gameOverUI(object obj)
        {
            // Loads the scene by name asynchronously, so endCG must be in the build's scene list.
            SceneManager.LoadSceneAsync("endCG");
        }

        void gameOverHandler(object obj)
        {
            // jgObj must carry a UISprite, which is read again on every call.
            jgObj.GetComponent<UISprite>().alpha += 0.05f;
        }

        /// <summary>
        /// Empty hook for subclasses, called first in OnDestroy.
        /// </summary>
        protected virtual void deleteMapData()
        {
            
        }

        
        void reLifeHandler(GEvent evt)
        {
            // Dispatches CREAT_MAP without changing mapId, px, py or posId, then destroys the
            // current map root.
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.CREAT_MAP);
            DestroyObject.Destroy(transform.parent.gameObject);
        }

        void myDeathHandler(GEvent evt)
        {
            // Twenty calls run 0.1 apart from 2.0 to 3.9 seconds, each passing 0.05, so hei's
            // alpha rises by 1.0 in total, from the 0 that initMap set.
            invoke(alphaHei, 2f, 0.05f);
            invoke(alphaHei, 2.1f, 0.05f);
            invoke(alphaHei, 2.2f, 0.05f);
            invoke(alphaHei, 2.3f, 0.05f);

            invoke(alphaHei, 2.4f, 0.05f);
            invoke(alphaHei, 2.5f, 0.05f);
            invoke(alphaHei, 2.6f, 0.05f);
            invoke(alphaHei, 2.7f, 0.05f);

            invoke(alphaHei, 2.8f, 0.05f);
            invoke(alphaHei, 2.9f, 0.05f);
            invoke(alphaHei, 3.0f, 0.05f);
            invoke(alphaHei, 3.1f, 0.05f);

            invoke(alphaHei, 3.2f, 0.05f);
            invoke(alphaHei, 3.3f, 0.05f);
            invoke(alphaHei, 3.4f, 0.05f);
            invoke(alphaHei, 3.5f, 0.05f);

            invoke(alphaHei, 3.6f, 0.05f);
            invoke(alphaHei, 3.7f, 0.05f);
            invoke(alphaHei, 3.8f, 0.05f);
            invoke(alphaHei, 3.9f, 0.05f);

        
        }

        /// <summary>
        /// Sends this map's next talk, the language rows talk{mapId}_{t}_{n} ("headId|name|text"),
        /// t counting the talks already held here. The first talk also brings in the map's boss.
        /// </summary>
        virtual protected void jqRunHandler(GEvent evt)
        {
            // A JUQING_RUN that arrives while a talk is open is ignored; talkOverHandler clears
            // isTalk.
            if (isTalk)
            {
                return;
            }
            isTalk = true;
            // Only before the first talk: if a Boss4Mediator or Boss8Mediator is among
            // transform.parent's children, startHandler or heti is called on it.
            if (talkNum == 0)
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.BOSS_SHOW, 0);
                Boss4Mediator boss4 = transform.parent.GetComponentInChildren<Boss4Mediator>();
                if (boss4 != null)
                {
                    boss4.startHandler();
                }
                Boss8Mediator boss8 = transform.parent.GetComponentInChildren<Boss8Mediator>();
                if (boss8 != null)
                {
                    boss8.heti();
                }
            }
            Dictionary<int, TalkVO> talkArr = new Dictionary<int, TalkVO>();
            string key = "talk" + GamePorxy.getInstance().mapId + "_" + talkNum + "_";
            // Reads rows _0, _1 and so on until the first missing index. With only talk305_0_0 and
            // talk305_0_1 present, two entries result; with no _0 row, an empty dictionary is
            // sent.
            for (int n = 0; GamePorxy.getInstance().getLanguage().ContainsKey(key + n); n++)
            {
                string[] cells = GamePorxy.getInstance().getLanguage()[key + n].Split('|');
                talkArr[n] = new TalkVO();
                // Each row needs at least three | parts and a numeric first part, or the indexing
                // or int.Parse throws.
                talkArr[n].headId = int.Parse(cells[0]);
                talkArr[n].name = cells[1];
                talkArr[n].talkStr = cells[2];
            }
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.TALK_RUN, talkArr);
        }

        /// <summary>
        /// Gives control back; after the first talk the boss fights.
        /// </summary>
        virtual protected void talkOverHandler(GEvent evt)
        {
            isTalk = false;
            // talkNum rises before the check, so talkNum == 1 means the first talk has just ended.
            // JUQING_OVER goes out after every talk.
            talkNum++;
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.JUQING_OVER);
            if (talkNum == 1)
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.BOSS_RUN, 0);
                Boss4Mediator boss4 = transform.parent.GetComponentInChildren<Boss4Mediator>();
                if (boss4 != null)
                {
                    boss4.run();
                }
                Boss8Mediator boss8 = transform.parent.GetComponentInChildren<Boss8Mediator>();
                if (boss8 != null)
                {
                    boss8.isRun = true;
                }
            }
        }

        void initMap(object obj)
        {
            // Clears the black cover left over from leaving the previous map.
            hei.GetComponent<UIPanel>().alpha = 0f;
            if (juqingId > 0)
            {
                // Marks this juqingId in juqingArr and starts its talk one second later.
                GamePorxy.getInstance().juqingArr[juqingId] = 1;
                invoke(startJuqingHandler, 1.0f);
            }
        }

        void initCtr(object obj)
        {
            // Control is given here only on maps with juqingId 0; otherwise the hero, created with
            // isCtr false, stays without control.
            if (juqingId == 0)
            {
                GamePorxy.getInstance().myPlyer.GetComponent<HeroControl>().isCtr = true;
            }
        }

        void startJuqingHandler(object obj)
        {
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.TALK_START, juqingId);
        }

       

        void creatHero(object obj)
        {

            GameObject hero;
            // The first flag that is set picks the prefab, in this order: isDownAttack gives
            // player5, isLongAttack player4, isFantan player3, isAttackSpeed player2, and
            // otherwise player1.
            if (GamePorxy.getInstance().heroVO.isDownAttack)
            {
                hero = CreatUI.getInstance().creatObj("rzItem/player5", transform.parent);
            }
            else if (GamePorxy.getInstance().heroVO.isLongAttack)
            {
                hero = CreatUI.getInstance().creatObj("rzItem/player4", transform.parent);
            }
            else if (GamePorxy.getInstance().heroVO.isFantan)
            {
                hero = CreatUI.getInstance().creatObj("rzItem/player3", transform.parent);
            }
            else if (GamePorxy.getInstance().heroVO.isAttackSpeed)
            {
                hero = CreatUI.getInstance().creatObj("rzItem/player2", transform.parent);
            }
            else
            {
                hero = CreatUI.getInstance().creatObj("rzItem/player1", transform.parent);
            }
            hero.transform.localScale = new Vector3(0.16f, 0.16f, 0.16f);
            GamePorxy.getInstance().hasKuwu = true;
            // A saved px/py wins whenever either is non-zero; nextMap clears both, so portal
            // travel uses the portal position.
            if (GamePorxy.getInstance().px != 0 || GamePorxy.getInstance().py != 0)
            {
                hero.transform.localPosition = new Vector3(GamePorxy.getInstance().px, GamePorxy.getInstance().py, 0);
            }
            else
            {
                // posId names the portal to appear at, which chuansong set to the opposite end.
                // Example: posId 1 with csArr[1] at local (10, 0) puts the hero at (8.8, 0.6),
                // turned 180° about y; posId 0 puts it 1.2 to the right of csArr[0].
                if (GamePorxy.getInstance().posId == 0)
                {
                    hero.transform.localPosition = csArr[0].transform.localPosition + new Vector3(1.2f, 0.6f, 0.0f);
                }
                else
                {
                    hero.transform.localPosition = csArr[GamePorxy.getInstance().posId].transform.localPosition + new Vector3(-1.2f, 0.6f, 0.0f);
                    hero.transform.eulerAngles = new Vector3(0,180,0);
                }
            }
            // myPlyer is stored before CAMERA_INIT is dispatched, and control stays off until
            // initCtr runs.
            GamePorxy.getInstance().myPlyer = hero;
            GamePorxy.getInstance().myPlyer.GetComponent<HeroControl>().isCtr = false;
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.CAMERA_INIT);
        }

        override protected void gameUpdate()
        {
            // Once a portal has fired, no more portal checks run for the rest of this map's life.
            if (isNext)
            {
                return;
            }
            chuansong();

        }

        protected void chuansong()
        {
            if (GamePorxy.getInstance().myPlyer == null)
            {
                return;
            }
            int len = csArr.Length;
            for (int i = 0; i < len; i++)
            {
                // The distance is measured in world space, z included, and a portal with a
                // negative target is never taken.
                if ((csArr[i].transform.position - GamePorxy.getInstance().myPlyer.transform.position).magnitude < 0.6 && csMapIdArr[i] >= 0)
                {
                    // Entering portal 0 places the hero at portal 1 of the next map; any other
                    // portal places it at portal 0.
                    if (i == 0)
                    {
                        GamePorxy.getInstance().posId = 1;
                    }
                    else
                    {
                        GamePorxy.getInstance().posId = 0;
                    }
                    heiMapHandler();
                    // The touched portal is passed along so nextMap can look up its target.
                    invoke(nextMap, 0.1f, csArr[i]);

                }
            }

        }

        protected void heiMapHandler()
        {
            GamePorxy.getInstance().myPlyer.GetComponent<HeroControl>().isCtr = false;
            hei.GetComponent<UIPanel>().alpha = 1;
            isNext = true;
        }

        void alphaHei(object obj)
        {
            // obj must be a boxed float: 0.05f works, but a boxed double would throw
            // InvalidCastException when unboxed.
            hei.GetComponent<UIPanel>().alpha += (float)obj;
        }

        void nextMap(object obj)
        {
            int len = csArr.Length;
            for (int i = 0; i < len; i++)
            {
                if ((GameObject)obj == csArr[i])
                {
                    GamePorxy.getInstance().mapId = csMapIdArr[i];
                    // Cleared so creatHero positions the hero from posId rather than from a saved
                    // spot.
                    GamePorxy.getInstance().px = 0.0f;
                    GamePorxy.getInstance().py = 0.0f;
                    // Moving forward (posId 0) into a map whose mapId ends in 01, for example 112
                    // to 201, builds map/ZJ under the grandparent instead of dispatching
                    // CREAT_MAP. Both paths then destroy the current map root.
                    if (GamePorxy.getInstance().posId == 0 && GamePorxy.getInstance().mapId % 100 == 1)
                    {
                        GameObject bj;
                        bj = CreatUI.getInstance().creatScene("map/ZJ");
                        bj.transform.parent = transform.parent.parent;
                        DestroyObject.Destroy(transform.parent.gameObject);
                    }
                    else
                    {
                        Dispatcher.getInstance().dispatchEvent(GlobalEvent.CREAT_MAP);
                        DestroyObject.Destroy(transform.parent.gameObject);
                    }
                    
                }
            }
        }

    }
}
