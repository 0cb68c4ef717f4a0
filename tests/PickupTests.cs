/*
 * Checks pickups, drops and the breakable jewel. They are placed on the map and the hero is let
 * reach them. The checks read hp, mp and money on GamePorxy.heroVO, the screen text and gyDic. The
 * first test also rebuilds the map with CREAT_MAP to show that a taken pickup's id keeps it from
 * coming back.
 */
using Assets.scripts.ievent;
using Assets.scripts.mediators;
using Example;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class PickupTests
    {
        [Fact]
        public void eachPickupGivesItsEffectAndStaysGoneOnTheNextVisit()
        {
            inGame();
            // Hp 1 and mp 0 leave room for every pickup. 70 frames of RightArrow walk the hero
            // over them, after which hp is 4, mp 1 and money 1.
            GamePorxy.getInstance().heroVO.hp = 1;
            GamePorxy.getInstance().heroVO.mp = 0;
            Scenes.solid("mp_2", map, 2.2f, 0.4f, 0.4f, 0.4f).AddComponent<AddMpMediator>().id = 2;
            Scenes.solid("gy_3", map, 3, 0.4f, 0.4f, 0.4f).AddComponent<GouyuMediator>().id = 3;
            press("hold RightArrow", 70);
            press("release RightArrow");
            Assert.Equal(4, GamePorxy.getInstance().heroVO.hp);
            Assert.Equal(1, GamePorxy.getInstance().heroVO.mp);
            Assert.Equal(1, GamePorxy.getInstance().heroVO.money);
            Assert.Contains("× 1", screen);
            Assert.Equal(1, GamePorxy.getInstance().gyDic["0_1"]);

            // The map is rebuilt through CREAT_MAP. A new mp pickup with the taken id 2 is gone
            // within 2 frames, while one with the new id 4 stays.
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.CREAT_MAP);
            UnityEngine.Object.Destroy(map.gameObject);
            run(20);
            Assert.Null(find<AddHpMediator>());
            AddMpMediator mp = Scenes.solid("mp_2", map, 2.2f, 0.4f, 0.4f, 0.4f).AddComponent<AddMpMediator>();
            mp.id = 2;
            AddMpMediator other = Scenes.solid("mp_4", map, 8, 0.4f, 0.4f, 0.4f).AddComponent<AddMpMediator>();
            other.id = 4;
            run(2);
            Assert.True(mp == null);
            Assert.True(other != null);
        }

        [Fact]
        public void dropsFlyToTheHeroAndGiveMoneyHpOrMp()
        {
            inGame();
            GamePorxy.getInstance().heroVO.hp = 2;
            GamePorxy.getInstance().heroVO.mp = 0;
            for (int type = 1; type <= 3; type++)
            {
                // One drop of each type starts at (4, 1). Within 120 frames together they add 1
                // money, 1 hp (2 to 3) and 1 mp, and no DropItemMediator remains.
                CreatUI.getInstance().creatObj("rzItem/dropItem" + type, map).transform.localPosition = new Vector3(4, 1, 0);
            }
            run(120);
            Assert.Equal(1, GamePorxy.getInstance().heroVO.money);
            Assert.Equal(3, GamePorxy.getInstance().heroVO.hp);
            Assert.Equal(1, GamePorxy.getInstance().heroVO.mp);
            Assert.Null(find<DropItemMediator>());
        }

        [Fact]
        public void theBigJewelDropsCoinsOnEachSlashAndIsRemembered()
        {
            inGame();
            GameObject jewel = Scenes.solid("dayu_5", map, 3, 0.5f, 1, 1);
            jewel.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            DayuMediator dayu = jewel.AddComponent<DayuMediator>();
            dayu.id = 5;
            Scenes.parts(dayu);
            hero.transform.localPosition = new Vector3(1.6f, 0, 0);
            // Thirteen LeftControl slashes of 20 frames each must break the jewel. 120 frames
            // later the coins total 9 * 2 + 3 * 9 + 14 = 59, and gyDic holds key "0_5" with the
            // jewel's id 5.
            for (int i = 0; i < 13; i++)
            {
                press("LeftControl", 20);
            }
            Assert.True(dayu == null);
            run(120);
            Assert.Equal(9 * 2 + 3 * 9 + 14, GamePorxy.getInstance().heroVO.money);
            Assert.Equal(1, GamePorxy.getInstance().gyDic["0_5"]);
        }
    }
}
