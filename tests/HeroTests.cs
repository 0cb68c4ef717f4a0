/*
 * Checks the hero's movement, damage, death, map changes and skills. Each test presses keys,
 * advances frames, then reads the hero's transform and flags and the values on GamePorxy.heroVO.
 * Skills are switched on either directly through heroVO flags (isTowJump, isRoll, isWall,
 * isSubDeath) or through skillIdArr followed by initSkillData. The checks treat inGame as leaving
 * the hero on the ground at y 0 with 4 hp.
 */
using System;
using Assets.scripts.mediators;
using Example;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class HeroTests
    {
        /// <summary>
        /// Holds the key for the given frames, and says how high the hero got.
        /// </summary>
        private static float highest(string key, int frames)
        {
            press("hold " + key);
            // The starting height counts, so with no rise the result is the current y; the key is
            // released before returning.
            float top = hero.transform.position.y;
            for (int i = 0; i < frames; i++)
            {
                run(1);
                top = Math.Max(top, hero.transform.position.y);
            }
            press("release " + key);
            return top;
        }

        [Fact]
        public void theHeroRunsJumpsAndLands()
        {
            inGame();
            Assert.Equal(0f, hero.transform.position.y, 1);
            float x = hero.transform.position.x;
            // 29 frames of RightArrow must carry the hero 2.1 units, checked to one decimal.
            press("hold RightArrow", 29);
            press("release RightArrow");
            Assert.Equal(x + 2.1f, hero.transform.position.x, 1);
            Assert.True(highest("Space", 30) > 2);
            run(60);
            Assert.Equal(0f, hero.transform.position.y, 1);
        }

        [Fact]
        public void aSecondJumpNeedsTheSkill()
        {
            inGame();
            press("hold Space", 20);
            // single is the peak with no second jump available. The later try with isTowJump set
            // must beat it by more than one unit.
            float single = highest("Space", 60);
            run(60);
            GamePorxy.getInstance().heroVO.isTowJump = true;
            press("hold Space", 20);
            press("release Space");
            Assert.True(highest("Space", 60) > single + 1);
        }

        [Fact]
        public void downAndJumpDropsThroughAThinFloorAndRollsOnAThickOne()
        {
            inGame();
            // floor_dan_1 is centred at y 5.5 and is 1 high, so its top is 6, where the hero set
            // at 6.5 comes to rest.
            Scenes.solid("floor_dan_1", map, 3, 5.5f, 2, 1);
            hero.transform.localPosition = new Vector3(3, 6.5f, 0);
            run(60);
            Assert.Equal(6f, hero.transform.position.y, 1);
            // DownArrow is held and never released. Space with it first drops the hero through the
            // thin floor to y 0, and later, on the ground, serves as the roll input.
            press("hold DownArrow", 5);
            press("Space", 60);
            Assert.Equal(0f, hero.transform.position.y, 1);

            hero.transform.localPosition = new Vector3(0, 0, 0);
            press("Space", 30);
            // Without heroVO.isRoll, down and Space on the ground leave x at 0. With it, the hero
            // enters isRoll, leaves it within 40 frames and ends past x 2.
            Assert.Equal(0f, hero.transform.position.x, 1);
            GamePorxy.getInstance().heroVO.isRoll = true;
            press("Space", 1);
            Assert.True(hero.isRoll);
            run(40);
            Assert.False(hero.isRoll);
            Assert.True(hero.transform.position.x > 2);
        }

        [Fact]
        public void theWalkerHurtsTheHeroOnceInItsInvulnerableTime()
        {
            inGame();
            // From x 7 the hero walks into the map's walker for 40 frames. Hp drops from 4 to 3,
            // and hpArr[3] on MainUIMediator switches to sprite "hui".
            hero.transform.localPosition = new Vector3(7, 0, 0);
            MainUIMediator hud = find<MainUIMediator>();
            press("hold RightArrow", 40);
            Assert.Equal(3, GamePorxy.getInstance().heroVO.hp);
            Assert.Equal("hui", hud.hpArr[3].GetComponent<UISprite>().spriteName);
            // A direct subHp(1) straight after is ignored while the invulnerable time lasts; the
            // one after 60 more frames takes hp to 2.
            hero.subHp(1);
            Assert.Equal(3, GamePorxy.getInstance().heroVO.hp);
            run(60);
            hero.subHp(1);
            Assert.Equal(2, GamePorxy.getInstance().heroVO.hp);
        }

        [Fact]
        public void theHeroDiesAndComesBackWithFullHealth()
        {
            inGame();
            bool dead = false, back = false;
            Assets.scripts.ievent.Dispatcher.getInstance().addEventListener(Assets.scripts.ievent.GlobalEvent.MY_DEATH, e => dead = true);
            Assets.scripts.ievent.Dispatcher.getInstance().addEventListener(Assets.scripts.ievent.GlobalEvent.RE_LIFE, e => back = true);
            // first keeps the dying hero so it can be compared once hero refers to the new one.
            PlayerMediator first = hero;
            first.subHp(4);
            Assert.True(dead && first.isDeath);
            // RE_LIFE must not come within 200 frames but must by 260. After 60 more frames the
            // old object is destroyed, and hero is a living hero back at 4 hp.
            run(200);
            Assert.False(back);
            run(60);
            Assert.True(back);
            run(60);
            Assert.True(first == null);
            Assert.False(hero.isDeath);
            Assert.Equal(4, GamePorxy.getInstance().heroVO.hp);
        }

        /// <summary>
        /// Rest: arriving in a map, a save point, heals only with the skill.
        /// </summary>
        [Fact]
        public void restHealsAtTheNextSavePoint()
        {
            inGame(5);
            foreach (bool skill in new[] { false, true })
            {
                // Each pass sets slot 12 off, then on, and rebuilds skills with initSkillData. The
                // hero starts at 1 hp and is placed at 19.6 to reach the next map. Expected hp is
                // 1 without the skill and 4 with it, in heroVO and in the saved key "save0_hp".
                GamePorxy.getInstance().skillIdArr[12] = skill ? 1 : 0;
                GamePorxy.getInstance().initSkillData();
                GamePorxy.getInstance().heroVO.hp = 1;
                hero.transform.localPosition = new Vector3(19.6f, 0, 0);
                run(120);
                Assert.Equal(skill ? 4 : 1, GamePorxy.getInstance().heroVO.hp);
                Assert.Equal(skill ? 4 : 1, PlayerPrefs.GetInt("save0_hp"));
            }
        }

        /// <summary>
        /// Last stand: the first deadly blow on a map leaves 1 hp; the next one kills.
        /// </summary>
        [Fact]
        public void lastStandSurvivesOneDeadlyBlow()
        {
            inGame();
            GamePorxy.getInstance().heroVO.isSubDeath = true;
            // With isSubDeath, subHp(4) from 4 hp leaves 1 and no death. After 70 frames, past the
            // invulnerable time, subHp(1) kills.
            hero.subHp(4);
            Assert.Equal(1, GamePorxy.getInstance().heroVO.hp);
            Assert.False(hero.isDeath);
            run(70);
            hero.subHp(1);
            Assert.True(hero.isDeath);
        }

        [Fact]
        public void aPortalLeadsToTheNextMapThroughTheChapterCard()
        {
            inGame();
            hero.transform.localPosition = new Vector3(18, 0, 0);
            // Walking right from x 18 goes through the portal, and the chapter card text shows at
            // once. 200 frames later map 1 is loaded under "map_1(Clone)/scene", with the hero at
            // x 1.2.
            press("hold RightArrow", 60);
            press("release RightArrow");
            Assert.Contains("The Forest", screen);
            run(200);
            Assert.Equal(1, GamePorxy.getInstance().mapId);
            Assert.NotNull(GameObject.Find("map_1(Clone)/scene"));
            Assert.Equal(1.2f, hero.transform.position.x, 1);

            // From x 19.8 on map 1, reaching map 2 takes 60 frames and shows no chapter card.
            hero.transform.localPosition = new Vector3(19.8f, 0, 0);
            run(60);
            Assert.Equal(2, GamePorxy.getInstance().mapId);
            Assert.DoesNotContain("The Forest", screen);
        }

        [Fact]
        public void manaComesBackAfterReMpTimeTenths()
        {
            inGame();
            GamePorxy.getInstance().heroVO.mp = 0;
            // After 151 frames the screen shows "2.5". Mp is still 0 at 295 frames in all and is 1
            // by 305, so the refill falls between those two frames.
            run(151);
            Assert.Contains("2.5", screen);
            run(144);
            Assert.Equal(0, GamePorxy.getInstance().heroVO.mp);
            run(10);
            Assert.Equal(1, GamePorxy.getInstance().heroVO.mp);
        }

        [Fact]
        public void aWallHoldsTheHeroOnlyWithTheSkillAndWaterMakesItSwim()
        {
            inGame();
            // The wall is centred at x 3, 1 wide and 6 high, so its left face is at 2.5; from 1.5
            // the hero jumps and holds right into it.
            Scenes.solid("qiang_1", map, 3, 3, 1, 6);
            hero.transform.localPosition = new Vector3(1.5f, 0, 0);
            press("Space");
            press("hold RightArrow", 30);
            Assert.False(hero.wallTouch);
            // Without isWall the hero does not hold on; the 60 frames after release let it land
            // before the second try.
            press("release RightArrow", 60);
            GamePorxy.getInstance().heroVO.isWall = true;
            press("Space");
            press("hold RightArrow", 20);
            Assert.True(hero.wallTouch);
            float y = hero.transform.position.y;
            run(30);
            // With isWall the hero keeps its height, to two decimals, for 30 frames.
            Assert.Equal(y, hero.transform.position.y, 2);
            press("release RightArrow");

            GameObject water = Scenes.solid("water_1", map, -5, 0, 4, 4);
            water.GetComponent<BoxCollider2D>().isTrigger = true;
            // The water box is made a trigger on Scenes.waterLayer. Two frames after the hero is
            // put at its centre, isSwim must be set.
            water.layer = Scenes.waterLayer;
            hero.transform.localPosition = new Vector3(-5, 0, 0);
            run(2);
            Assert.True(hero.isSwim);
        }
    }
}
