using Assets.scripts.mediators;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class TitleTests
    {
        [Fact]
        public void bootsThroughTheIntroToTheMainMenu()
        {
            start("Loading");
            run(2);
            Assert.Equal("startCG", PlayerLoop.sceneName);
            runUntil("Long ago");
            runUntilScene("start", 2400);
            runUntil(">  Start");
            Assert.Contains("V 0.1.0", screen);
        }
    }
}
