/*
 * Checks rules shared by every mediator without loading a map: removing Dispatcher listeners, the
 * timing of GameBaseMediator's invoke and moveTo under Time.timeScale 0, and the column fallback
 * in LoadingSceneMediator.readLanguage. Probe is a bare GameBaseMediator that logs each argument
 * it is called with.
 */
using System.Collections.Generic;
using Assets.scripts.ievent;
using Assets.scripts.mediators;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class Probe : GameBaseMediator
    {
        public List<object> calls = new List<object>();

        public void call(object obj)
        {
            calls.Add(obj);
            // "again" queues one more call 0.1 s later with "later", showing that an invoke made
            // inside a callback also fires.
            if ("again".Equals(obj))
            {
                invoke(call, 0.1f, "later");
            }
        }
    }

    public class RulesTests
    {
        private void heard(GEvent evt)
        {
            heardCount++;
        }

        private int heardCount;

        [Fact]
        public void aListenerIsRemovedByANewDelegateOfTheSameMethod()
        {
            World.reset();
            Dispatcher.getInstance().addEventListener("E", heard);
            // This listener builds a new delegate from heard. The count of 1 shows removal matches
            // by method and target: heard runs on the first dispatch, not the second.
            Dispatcher.getInstance().addEventListener("E", e => Dispatcher.getInstance().removeEventListener("E", heard));
            Dispatcher.getInstance().dispatchEvent("E");
            Dispatcher.getInstance().dispatchEvent("E");
            Assert.Equal(1, heardCount);
        }

        [Fact]
        public void invokeFiresEveryCallInUnscaledTimeAndDiesWithItsObject()
        {
            World.reset();
            Probe probe = Scenes.obj("probe").AddComponent<Probe>();
            World.run(1);
            // With scaled time stopped, calls at 0, 0.1 and 0.2 s with null, plus "again" at 0.2
            // s, must all fire within 13 frames in that order, and "later" within 6 more.
            // Destroying the object cancels the pending call, so the count stays 5.
            Time.timeScale = 0;
            for (int i = 0; i < 3; i++) probe.invoke(probe.call, 0.1f * i);
            probe.invoke(probe.call, 0.2f, "again");
            World.run(13);
            Assert.Equal(new object[] { null, null, null, "again" }, probe.calls.ToArray());
            World.run(6);
            Assert.Equal("later", probe.calls[4]);

            probe.invoke(probe.call, 0.1f);
            Object.Destroy(probe.gameObject);
            World.run(10);
            Assert.Equal(5, probe.calls.Count);
        }

        [Fact]
        public void aNewMoveToReplacesTheOldOneAndMovesWhilePaused()
        {
            World.reset();
            Probe probe = Scenes.obj("probe").AddComponent<Probe>();
            GameObject panel = Scenes.obj("panel");
            World.run(1);
            Time.timeScale = 0;
            var done = new List<float>();
            probe.moveTo(panel, 100, 0, 10, o => done.Add(1));
            World.run(5);
            // Issued at frame 5, this moveTo replaces the first: only its callback runs, adding y
            // 50, and x ends back at 0.
            probe.moveTo(panel, 0, 50, 10, o => done.Add(o.transform.localPosition.y));
            World.run(10);
            Assert.Equal(new List<float> { 50 }, done);
            Assert.Equal(0f, panel.transform.localPosition.x, 3);
        }

        [Fact]
        public void anEmptyLanguageCellReadsTheFirstLanguage()
        {
            // Columns count from 0, with name as 0 and English as 1. Hi's empty Other cell and
            // missing Third cell both read "Hello"; bye keeps "Ciao". The header row is itself a
            // key, so dic[3]["name"] is "Third".
            var dic = LoadingSceneMediator.readLanguage("name\tEnglish\tOther\tThird\nhi\tHello\t\nbye\tBye\tCiao\n");
            Assert.Equal("Hello", dic[2]["hi"]);
            Assert.Equal("Hello", dic[3]["hi"]);
            Assert.Equal("Ciao", dic[2]["bye"]);
            Assert.Equal("Third", dic[3]["name"]);
        }
    }
}
