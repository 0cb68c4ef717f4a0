/*
 * Drives the skill shop end to end through the World helpers. Each test starts a new game on a
 * map, puts the hero at x 3 in front of the shop door and presses up. It then reads the rendered
 * screen text and the GamePorxy state. toShop gets past the shop talk into the skill panel, and
 * leave closes the panel and confirms, which returns to the map. The tests check that a visit
 * grants its skill once, that a purchase needs enough money and its prerequisite, and that the
 * results reach PlayerPrefs under slot 0's keys.
 */
using System.Linq;
using Assets.scripts.mediators;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Up on the shop door of map 0, the talk skipped with the jump key, until the skill panel
        /// takes input.
        /// </summary>
        private static SkillUIMediator toShop(int money, bool keepPrefs = false)
        {
            inGame(0, keepPrefs);
            // Money is set straight on the hero data so each test decides what can be afforded.
            // For example, 25 lets the Kunai that costs 20 through and leaves 5.
            GamePorxy.getInstance().heroVO.money = money;
            hero.transform.localPosition = new Vector3(3, 0, 0);
            run(10);
            press("UpArrow", 5);
            SkillUIMediator skills = find<SkillUIMediator>();
            // Presses the jump key at most 100 times, 10 frames apart, while the panel still
            // reports isExit. The assert below fails the test if the talk never hands over to the
            // panel, so the loop cannot hang.
            for (int i = 0; i < 100 && skills.isExit; i++)
            {
                press("Space", 10);
            }
            Assert.False(skills.isExit);
            return skills;
        }

        private static void leave()
        {
            // Escape is answered by a confirmation that Return accepts; the 30 extra frames let
            // the map come back before callers look at the hero.
            press("Escape");
            press("Return", 30);
        }

        [Fact]
        public void theFirstVisitGrantsTheDoubleJumpAndLeavingRebuildsTheMap()
        {
            inGame();
            hero.transform.localPosition = new Vector3(3, 0, 0);
            run(10);
            press("UpArrow");
            runUntil("Where am I?");
            // The double jump flag is already set when the greeting appears, before any of the
            // talk is skipped.
            Assert.True(GamePorxy.getInstance().heroVO.isTowJump);
            for (int i = 0; i < 20; i++) press("Space", 10);
            Assert.Contains("You learned a new skill!", screen);
            run(150);
            Assert.Contains(GamePorxy.getInstance().getLanguage()["skillMsg3"], screen);
            run(250);
            Assert.Contains("????", screen);

            leave();
            // After leaving, the hero is back near x 1.2 and has control again.
            Assert.Equal(1.2f, hero.transform.position.x, 1);
            Assert.True(hero.GetComponent<HeroControl>().isCtr);
            press("hold Space", 20);
            press("release Space");
            // The second hold starts while the hero is still in the air from the first, so rising
            // more than one unit above this height shows the granted second jump works.
            float y = hero.transform.position.y;
            press("hold Space", 20);
            Assert.True(hero.transform.position.y > y + 1);
        }

        /// <summary>
        /// Map 401's shop gives the special strike on the first visit, which the save keeps and
        /// which opens map 800's way on; the next visit only greets.
        /// </summary>
        [Fact]
        public void aChapterShopGivesItsSkillOnceAndSavesIt()
        {
            inGame(401);
            GamePorxy.getInstance().skillIdArr[3] = 1;
            hero.transform.localPosition = new Vector3(3, 0, 0);
            run(10);
            press("UpArrow");
            runUntil("You are ready for the special strike.");
            for (int i = 0; i < 10; i++) press("Space", 10);
            Assert.Contains("You learned the special strike!", screen);
            run(150);
            Assert.Contains(GamePorxy.getInstance().getLanguage()["skillMsg17"], screen);
            run(250);
            // Searches every live object for the shop item of skill 17 and checks that it is
            // unlocked; First throws if no such item exists.
            Assert.False(PlayerLoop.allObjects.Select(o => o.GetComponent<SkillItemMediator>()).First(item => item != null && item.skillId == 17).isLock);

            leave();
            // The saved lock list has seven entries, and after this visit only the last one is
            // still False.
            Assert.Equal("True,True,True,True,True,True,False", PlayerPrefs.GetString("save0_locks"));
            // Entry 17 of the comma-separated saved skill array is "1", so the granted skill
            // survives in the save.
            Assert.Equal("1", PlayerPrefs.GetString("save0_skillIdArr").Split(',')[17]);
            hero.transform.localPosition = new Vector3(3, 0, 0);
            run(10);
            press("UpArrow");
            runUntil("Welcome, traveller.");
            for (int i = 0; i < 10; i++) press("Space", 10);
            run(60);
            // The second visit shows no learning message, so the skill is given only once.
            Assert.DoesNotContain("You learned", screen);

            GamePorxy.getInstance().mapId = 800;
            // Starting map 800 after the save shows the skill opens the way on: entry 1 of the
            // scene's csMapIdArr becomes 801.
            PlayerLoop.startScene("game");
            run(60);
            Assert.Equal(801, find<SceneMediator>().csMapIdArr[1]);
        }

        [Fact]
        public void aSkillIsBoughtOnlyWithEnoughMoneyAndIsSaved()
        {
            SkillUIMediator skills = toShop(25);
            press("UpArrow");
            Assert.True(screen.Contains("Kunai"), screen);
            // The label shows cost over money. Return then buys it, so 25 - 20 leaves 5.
            Assert.Contains("20/25", screen);
            press("Return");
            Assert.Equal(5, GamePorxy.getInstance().heroVO.money);
            Assert.True(GamePorxy.getInstance().heroVO.isKuwu);
            press("DownArrow");
            press("LeftArrow");
            press("LeftArrow");
            press("LeftArrow");
            Assert.Contains("Reflect", screen);
            // With only 5 left, Reflect is refused: the money stays at 5 and isFantan stays false.
            press("Return");
            Assert.Equal(5, GamePorxy.getInstance().heroVO.money);
            Assert.False(GamePorxy.getInstance().heroVO.isFantan);

            leave();
            Assert.True(hero.GetComponent<HeroControl>() != null);
            // The first seven characters cover entries 0 to 3 of the saved array. Entries 1 and 3
            // are saved as owned.
            Assert.Equal("0,1,0,1", PlayerPrefs.GetString("save0_skillIdArr").Substring(0, 7));
        }

        [Fact]
        public void aSkillNeedsItsPrerequisiteAndALockedOneStaysLocked()
        {
            SkillUIMediator skills = toShop(500);
            press("LeftArrow");
            press("LeftArrow");
            press("UpArrow");
            Assert.Contains("Quick slash", screen);
            press("Return");
            // Quick slash is refused while its prerequisite is missing, so entry 2 stays 0.
            Assert.Equal(0, GamePorxy.getInstance().skillIdArr[2]);
            press("DownArrow");
            press("Return");
            press("UpArrow");
            press("Return");
            Assert.Equal(1, GamePorxy.getInstance().skillIdArr[2]);
            // The prerequisite costs 20 and Quick slash costs 40, so 500 - 20 - 40 leaves 440.
            Assert.Equal(500 - 20 - 40, GamePorxy.getInstance().heroVO.money);

            press("RightArrow");
            press("UpArrow");
            press("UpArrow");
            press("UpArrow");
            Assert.Contains("????", screen);
            Assert.Contains("This skill is sealed.", screen);
            press("Return");
            // Return on the sealed skill changes nothing: entry 17 stays 0 even with 500 in hand.
            Assert.Equal(0, GamePorxy.getInstance().skillIdArr[17]);
        }

        [Fact]
        public void reflectChangesTheHeroPrefab()
        {
            toShop(100);
            for (int i = 0; i < 3; i++) press("LeftArrow");
            press("Return");
            leave();
            Assert.True(GamePorxy.getInstance().heroVO.isFantan);
            // Leaving after buying Reflect swaps the hero for a clone of the player3 prefab.
            Assert.Equal("player3(Clone)", hero.name);
        }
    }
}
