/*
 * Tests the boot intro, the title menu, the controls screen and the language picker by pressing
 * keys and reading rendered text. toControls opens the controls screen from the menu's second
 * entry and waits until it takes input. Tests that check settings surviving a restart call
 * toTitle(true), which keeps the same PlayerPrefs file across the reset.
 */
using Assets.scripts.mediators;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class TitleTests
    {
        /// <summary>
        /// The controls screen, ready for input.
        /// </summary>
        private static void toControls()
        {
            toTitle();
            press("DownArrow");
            press("Return");
            runUntil("Save and back");
            run(60);
        }

        [Fact]
        public void bootsThroughTheIntroToTheMainMenu()
        {
            start("Loading");
            run(2);
            Assert.Equal("startCG", PlayerLoop.sceneName);
            runUntil("Long ago");
            // Left alone, the intro must reach the start scene within 2400 frames.
            runUntilScene("start", 2400);
            runUntil(">  Start");
            Assert.Contains("V 0.1.0", screen);
        }

        [Fact]
        public void spaceOrReturnSkipsTheIntro()
        {
            start("Loading");
            run(2);
            // A single frame after Return is enough to be in the start scene.
            press("Return", 1);
            Assert.Equal("start", PlayerLoop.sceneName);
        }

        [Fact]
        public void theMenuCursorMovesAndStopsAtBothEnds()
        {
            toTitle();
            // Up at the top leaves the cursor on Start, and four downs end on Quit.
            press("UpArrow");
            Assert.Contains(">  Start", screen);
            press("DownArrow");
            press("DownArrow");
            press("DownArrow");
            press("DownArrow");
            Assert.Contains(">  Quit", screen);
            press("Return", 1);
            Assert.True(PlayerLoop.quitRequested);
        }

        [Fact]
        public void aReboundKeyIsSavedAndKeptAfterARestart()
        {
            toControls();
            press("DownArrow");
            // Return on the Up row waits for a key, and the next key pressed becomes the binding.
            press("Return", 10);
            Assert.Contains("Press a key", screen);
            press("W");
            Assert.Contains("Up  *  W", screen);
            for (int i = 0; i < 5; i++) press("DownArrow");
            // Five downs reach the save row. Saving returns to the menu with the new key in the
            // hero data.
            press("Return", 60);
            Assert.Contains(">  Controls", screen);
            Assert.Equal("W", GamePorxy.getInstance().heroVO.key_moveU);

            toTitle(true);
            Assert.Equal("W", GamePorxy.getInstance().heroVO.key_moveU);
            press("DownArrow");
            press("UpArrow");
            Assert.Contains(">  Controls", screen);
            // After the restart W moves up, so the cursor goes from Controls back to Start.
            press("W");
            Assert.Contains(">  Start", screen);
        }

        [Fact]
        public void aKeyTakenTwiceMustBeReboundBeforeSaving()
        {
            toControls();
            press("DownArrow");
            press("Return", 10);
            press("DownArrow");
            Assert.Contains("Up  *  DownArrow", screen);
            // Binding Up to DownArrow takes that key from Down, which is left empty.
            Assert.Contains("Down  --", screen);
            for (int i = 0; i < 5; i++) press("DownArrow");
            press("Return", 60);
            Assert.Contains("Save and back", screen);
            // With Down empty, saving is refused: the screen stays and Up is still UpArrow.
            Assert.Equal("UpArrow", GamePorxy.getInstance().heroVO.key_moveU);

            press("RightArrow");
            press("Return");
            // The entry right of save puts both keys back to UpArrow and DownArrow.
            Assert.Contains("Up  UpArrow", screen);
            Assert.Contains("Down  DownArrow", screen);
            press("Escape", 60);
            Assert.Contains(">  Controls", screen);
        }

        [Fact]
        public void theMusicToggleIsSaved()
        {
            toControls();
            press("Return");
            Assert.Contains("Music  *  Off", screen);
            // The first row is music, and GetInt's default of 1 means a missing key would fail
            // this check.
            Assert.Equal(0, PlayerPrefs.GetInt("isMusic", 1));
        }

        [Fact]
        public void thePickedLanguageIsAppliedAndKept()
        {
            toTitle();
            press("DownArrow");
            press("DownArrow");
            press("Return");
            runUntil("简体中文");
            run(60);
            Assert.Contains(">  English", screen);
            press("DownArrow");
            press("Return");
            // Picking the second language restarts from the Loading scene, and the intro then
            // plays in that language.
            Assert.Equal("Loading", PlayerLoop.sceneName);
            run(1);
            runUntil("很久以前");

            toTitle(true);
            // The picked language id 2 is kept across the restart.
            Assert.Equal(2, GamePorxy.getInstance().languageId);
            press("Escape");
            press("DownArrow");
            Assert.Contains(">  Controls", screen);
        }

        [Fact]
        public void escapeLeavesTheLanguagePickerOnly()
        {
            toTitle();
            press("Escape", 60);
            Assert.Contains(">  Start", screen);
            press("DownArrow");
            Assert.Contains(">  Controls", screen);
            press("DownArrow");
            press("Return");
            runUntil("简体中文");
            run(60);
            press("Escape", 60);
            // Escape inside the picker returns to the menu with the cursor still on Language.
            Assert.Contains(">  Language", screen);
        }
    }
}
