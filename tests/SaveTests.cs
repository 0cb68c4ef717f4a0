/*
 * Drives the title and save-slot menus by key presses and checks the screen text, PlayerPrefs and
 * the scene name from PlayerLoop. toSlots goes to the title and presses Return to reach the slots.
 * aSavedGameContinuesWhereItWasAfterARestart passes true so the save it just made is still there.
 */
using Assets.scripts.mediators;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class SaveTests
    {
        private static void toSlots(bool keepPrefs = false)
        {
            toTitle(keepPrefs);
            press("Return", 60);
        }

        [Fact]
        public void aNewGameStartsOnMapZeroAndSaves()
        {
            toSlots();
            Assert.Contains(">  New game", screen);
            press("Return");
            runUntilScene("game");
            // A new game must reach the game scene showing full stats, then save, which leaves
            // save0_mapId.
            runUntil("hp 4/4  mp 1/1  money 0");
            runUntil("Saving.");
            Assert.Equal(0, GamePorxy.getInstance().mapId);
            Assert.True(PlayerPrefs.HasKey("save0_mapId"));
        }

        [Fact]
        public void aSavedGameContinuesWhereItWasAfterARestart()
        {
            inGame(3);
            GamePorxy.getInstance().heroVO.money = 42;
            // Slot 3 with initSkillData sets isTowJump, checked after loading. px is set with the
            // position so the save records x 6.
            GamePorxy.getInstance().skillIdArr[3] = 1;
            GamePorxy.getInstance().initSkillData();
            hero.transform.localPosition = new Vector3(6, 0, 0);
            GamePorxy.getInstance().px = 6;
            GamePorxy.getInstance().saveGame();

            toSlots(true);
            Assert.Contains(">  The Forest", screen);
            // DownArrow then UpArrow puts the cursor back on the saved slot before Return.
            press("DownArrow");
            press("UpArrow");
            press("Return");
            runUntilScene("game");
            run(60);
            Assert.Equal(3, GamePorxy.getInstance().mapId);
            Assert.Equal(42, GamePorxy.getInstance().heroVO.money);
            Assert.True(GamePorxy.getInstance().heroVO.isTowJump);
            Assert.Equal(6f, hero.transform.localPosition.x, 1);
        }

        [Fact]
        public void escapeGoesBackAndInputWaitsForTheSlideIn()
        {
            toTitle();
            press("Return", 10);
            // This Return comes only 10 frames after the first, during the slide-in. The scene
            // stays start and the cursor stays on New game; Escape then returns to the menu
            // showing Start.
            press("Return");
            press("DownArrow", 60);
            Assert.Equal("start", PlayerLoop.sceneName);
            Assert.Contains(">  New game", screen);
            press("Escape", 60);
            Assert.Contains(">  Start", screen);
        }
    }
}
