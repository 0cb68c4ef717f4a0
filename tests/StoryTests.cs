/*
 * Plays two story points through the real loop. The first is a talk on map 1 that types its lines
 * while the hero has no control. The second is the final boss's death, which leads through the
 * ending scene back to the title.
 */
using Assets.scripts.ievent;
using Assets.scripts.mediators;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class StoryTests
    {
        [Fact]
        public void aMapTalkTypesItsLinesAndGivesControlBack()
        {
            inGame(1);
            HeroControl control = hero.GetComponent<HeroControl>();
            Assert.False(control.isCtr);
            runUntil("Where is this place?", 300);
            Assert.Contains("Hero", screen);
            press("Space");
            Assert.Contains("Voice", screen);
            run(40);
            // After 40 frames the line is only partly typed. The next Space shows it in full at
            // once.
            Assert.Contains("Go e", screen);
            Assert.DoesNotContain("Go east", screen);
            press("Space");
            Assert.Contains("Go east. Find the gate.", screen);
            press("Space", 120);
            Assert.DoesNotContain("Voice", screen);
            Assert.True(control.isCtr);
            // Ending the talk records entry 1 of juqingArr as 1.
            Assert.Equal(1, GamePorxy.getInstance().juqingArr[1]);
        }

        [Fact]
        public void theLastBossDeathFadesToTheEndingAndBackToTheTitle()
        {
            inGame(712);
            // The boss death event is raised directly rather than by fighting, and the fade takes
            // about 140 frames.
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.BOSS_DEATH);
            run(140);
            Assert.Equal("endCG", PlayerLoop.sceneName);
            runUntil("The chaos is gone.", 600);
            runUntil("The End", 1800);
            runUntilScene("start", 300);
        }
    }
}
