/*
 * Runs each boss through a full fight on map 12 and covers a few single boss behaviours. The
 * generic fight<T> places the boss next to the hero and adds any parts that boss type needs. It
 * then dispatches JUQING_RUN to start the story and strikes the boss until BOSS_DEATH, or
 * TALK_START for the bosses that end in a talk. Afterwards it checks where portal 1 leads, that
 * the boss is gone, and that PlayerLoop logged no script errors. The other tests call private boss
 * methods by reflection to force one action and check its outcome.
 */
using System.Reflection;
using Assets.scripts.ievent;
using Assets.scripts.mediators;
using Example;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class BossTests
    {
        /// <summary>
        /// On boss map 12: the boss stands beside the hero, the story chain starts it, special
        /// strikes land on it until BOSS_DEATH, and portal 1 then leads to chapter 1. Boss4 and
        /// Boss6 end in a talk instead.
        /// </summary>
        private static void fight<T>(bool bossDeath = true) where T : MonoBehaviour
        {
            inGame(12);
            SceneMediator scene = find<SceneMediator>();
            // Before the fight, entry 1 of csMapIdArr is -1, meaning portal 1 leads nowhere yet.
            Assert.Equal(-1, scene.csMapIdArr[1]);
            bool dead = false;
            // The event that ends the fight depends on bossDeath: BOSS_DEATH for a boss that dies,
            // TALK_START for one that ends in a talk.
            Dispatcher.getInstance().addEventListener(bossDeath ? GlobalEvent.BOSS_DEATH : GlobalEvent.TALK_START, e => dead = true);
            T boss = Scenes.boss<T>(map, 6, 0);
            // Each of these checks only runs for its own boss type; other bosses need no extra
            // setup.
            if (boss is FrameObjBaseMediator frame)
            {
                frame.isBoss = true;
            }
            if (boss is Boss2Mediator boss2)
            {
                boss2.floor = GameObject.Find(map.name + "/floor_1");
            }
            if (boss is Boss8Mediator boss8)
            {
                // A flying boss with its sweep panel.
                boss8.GetComponent<Rigidbody2D>().gravityScale = 0;
                Scenes.parts(boss8.skill1.AddComponent<Skill1Mediator>());
            }
            run(30);
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.JUQING_RUN);
            run(120);
            // The cap of 100 strikes makes a boss that never dies fail the assertion instead of
            // looping forever.
            for (int i = 0; i < 100 && !dead; i++)
            {
                EnemyTests.strikeOnce(boss, 1);
            }
            // The failure message lists the exceptions PlayerLoop caught, since a script error is
            // the likely reason a boss survives.
            Assert.True(dead, typeof(T).Name + " did not die " + string.Join("\n", PlayerLoop.errors));
            // Only a boss that dies sets portal 1 to 101; a boss that ends in a talk leaves it at
            // -1.
            Assert.Equal(bossDeath ? 101 : -1, scene.csMapIdArr[1]);
            run(600);
            Assert.True(boss == null, typeof(T).Name + " is still there");
            Assert.Empty(PlayerLoop.errors);
        }

        [Fact] public void boss1() { fight<Boss1Mediator>(); }
        [Fact] public void boss2() { fight<Boss2Mediator>(); }
        [Fact] public void boss4() { fight<Boss4Mediator>(false); }
        [Fact]
        public void boss4WaitsForTheFirstTalkThenAttacks()
        {
            inGame(12);
            Scenes.boss<Boss4Mediator>(map, 6, 0);
            run(600);
            // Without the story event, 600 frames pass and the hero's hp stays at 4.
            Assert.Equal(4, GamePorxy.getInstance().heroVO.hp);
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.JUQING_RUN);
            run(900);
            Assert.True(GamePorxy.getInstance().heroVO.hp < 4);
            Assert.Empty(PlayerLoop.errors);
        }

        [Fact]
        public void aBossLandingOnTheHeroLeavesItOnTheFloor()
        {
            inGame(12);
            float x = hero.transform.position.x;
            // Boss 7 drops from height 3 straight onto the hero's x.
            Scenes.boss<Boss7Mediator>(map, x, 3);
            float lowest = hero.transform.position.y;
            for (int i = 0; i < 120; i++)
            {
                run(1);
                lowest = System.Math.Min(lowest, hero.transform.position.y);
            }
            // The lowest hero y seen over 120 frames must stay above -0.01, so being landed on
            // never pushes the hero through the floor.
            Assert.True(lowest > -0.01f, "the hero sank to " + lowest);
        }

        [Fact] public void boss5() { fight<Boss5Mediator>(); }
        [Fact]
        public void boss5StruckDeadWhileDroppingStaysDown()
        {
            inGame(12);
            Boss5Mediator boss = Scenes.boss<Boss5Mediator>(map, 6, 0);
            run(30);
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.JUQING_RUN);
            run(120);
            // The private jump is forced by reflection so that the killing strike lands while the
            // boss is in the air.
            typeof(Boss5Mediator).GetMethod("jump", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(boss, null);
            EnemyTests.strikeOnce(boss, 1);
            Vector3 corpse = boss.transform.position;
            run(150);
            Assert.True(boss.GetComponent<BoxCollider2D>().isTrigger);
            // The dead boss's collider turns into a trigger, and its y must stay within two
            // decimals of where it was struck.
            Assert.Equal(corpse.y, boss.transform.position.y, 2);
        }

        [Fact]
        public void boss8HidesItsSweepWhenTheSweepEnds()
        {
            inGame(12);
            Boss8Mediator boss = Scenes.boss<Boss8Mediator>(map, 6, 3);
            boss.GetComponent<Rigidbody2D>().gravityScale = 0;
            Scenes.parts(boss.skill1.AddComponent<Skill1Mediator>());
            run(30);
            // skill1Run takes one argument and is passed null to start the sweep directly.
            typeof(Boss8Mediator).GetMethod("skill1Run", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(boss, new object[] { null });
            run(450);
            Assert.False(boss.skill1.activeSelf);
        }
        [Fact] public void boss6() { fight<Boss6Mediator>(false); }
        [Fact] public void boss7() { fight<Boss7Mediator>(); }
        [Fact] public void boss8() { fight<Boss8Mediator>(); }
        [Fact] public void fboss1() { fight<FBoss1Mediator>(); }
        [Fact] public void fboss2() { fight<FBoss2Mediator>(); }
        [Fact] public void fboss3() { fight<FBoss3Mediator>(); }
        [Fact] public void fboss4() { fight<FBoss4Mediator>(); }
        [Fact] public void fboss5() { fight<FBoss5Mediator>(); }
        [Fact] public void fboss6() { fight<FBoss6Mediator>(); }
        [Fact] public void fboss7() { fight<FBoss7Mediator>(); }
        [Fact] public void fboss8() { fight<FBoss8Mediator>(); }
    }
}
