/*
 * Checks enemy shots against the hero, the reflecting slash, a gunner's range and stop rule, every
 * shot prefab, and boss 4's immunity to down attacks. The shoot helper creates a bullet1 prefab on
 * the map at a given x and turns it 180° about y, which points its right direction along -x. Tests
 * count hero hp and events through GamePorxy and Dispatcher, and read private hp fields by
 * reflection.
 */
using System;
using System.Reflection;
using Assets.scripts.ievent;
using Assets.scripts.mediators;
using Example;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class BulletTests
    {
        private static BulletMediator shoot(float x)
        {
            GameObject bullet = CreatUI.getInstance().creatObj("rzItem/bullet1", map);
            bullet.transform.localPosition = new Vector3(x, 0.7f, 0);
            bullet.transform.eulerAngles = new Vector3(0, 180, 0);
            return bullet.GetComponent<BulletMediator>();
        }

        [Fact]
        public void aBulletHurtsTheHeroAndAReflectingSlashSendsItBack()
        {
            inGame();
            BulletMediator bullet = shoot(5);
            run(60);
            // A single bullet takes the hero from 4 to 3 hp and is destroyed on the hit.
            Assert.Equal(3, GamePorxy.getInstance().heroVO.hp);
            Assert.True(bullet == null);

            run(60);
            GamePorxy.getInstance().heroVO.isFantan = true;
            int timeSub = 0;
            Dispatcher.getInstance().addEventListener(GlobalEvent.TIME_SUB, e => timeSub++);
            bullet = shoot(5.2f);
            run(20);
            press("LeftControl", 20);
            Assert.Equal(3, GamePorxy.getInstance().heroVO.hp);
            // With isFantan, a slash that meets the bullet costs the hero no hp and raises exactly
            // one TIME_SUB event.
            Assert.Equal(1, timeSub);
            // The reflected bullet moves onto the attack layer and must already be past x 3 on its
            // way back.
            Assert.Equal(Scenes.attackLayer, bullet.gameObject.layer);
            Assert.True(bullet.transform.position.x > 3);

            // Sent back, it hurts the walker on its way.
            MoveMonsterMediator walker = find<MoveMonsterMediator>();
            run(90);
            Assert.True(bullet == null);
            // The walker counts as hurt if it was destroyed or its hp fell below 3.
            Assert.True(walker == null || (int)typeof(ObjBaseMediator).GetField("hp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(walker) < 3);
        }

        [Fact]
        public void aGunnerFiresOnlyOnScreenAndStopsAtABossDeath()
        {
            inGame();
            EnemyTests.place(typeof(GunMonsterMediator), 20);
            run(300);
            // At x 20 the gunner fires nothing over 300 frames, so the hero keeps 4 hp until it
            // moves to x 15.
            Assert.Equal(4, GamePorxy.getInstance().heroVO.hp);
            hero.transform.localPosition = new Vector3(15, 0, 0);
            run(400);
            Assert.True(GamePorxy.getInstance().heroVO.hp < 4);
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.BOSS_DEATH);
            run(120);
            // The hp is sampled 120 frames after BOSS_DEATH, so shots already in flight have
            // landed; it must then hold for 600 more frames.
            int hp = GamePorxy.getInstance().heroVO.hp;
            run(600);
            Assert.Equal(hp, GamePorxy.getInstance().heroVO.hp);
        }

        [Fact]
        public void everyShotFliesAndLeavesWithoutError()
        {
            inGame();
            hero.isWudi = true;
            foreach (string path in new[] { "rzItem/bullet1", "rzItem/bullet2", "rzItem/bullet3", "rzItem/bullet4", "rzItem/bullet5", "rzItem/bullet7", "rzItem/bullet8", "rzItem/bullet9", "rzItem/bullet10", "rzItem/bullet11", "rzItem/bullet12", "cs/skillQiu", "m/boss8/boss8_skill1", "rzItem/feidie" })
            {
                GameObject shot = CreatUI.getInstance().creatObj(path, map);
                shot.transform.localPosition = new Vector3(6, 1, 0);
                run(400);
                // PlayerLoop.errors is never cleared inside the loop, so a failure appears at the
                // first path after which any error has been logged.
                Assert.True(PlayerLoop.errors.Count == 0, path + ": " + string.Join("\n", PlayerLoop.errors));
            }
        }

        [Fact]
        public void boss4TakesSlashesExceptDownAttacksAndKunaiEvenThen()
        {
            inGame();
            Boss4Mediator boss = Scenes.boss<Boss4Mediator>(map, 4, 0);
            FieldInfo hp = typeof(Boss4Mediator).GetField("hp", BindingFlags.NonPublic | BindingFlags.Instance);
            hero.transform.localPosition = new Vector3(5.6f, 0, 0);
            // The hero stands at 5.6, turned 180° about y, which flips its facing to -x toward the
            // boss at 4.
            hero.transform.eulerAngles = new Vector3(0, 180, 0);
            run(30);
            press("LeftControl", 30);
            // The plain slash takes boss 4 from 75 to 74.
            Assert.Equal(74, hp.GetValue(boss));

            GamePorxy.getInstance().heroVO.isDownAttack = true;
            hero.transform.localPosition = new Vector3(5.1f, 1.5f, 0);
            run(2);
            int touches = 0;
            Dispatcher.getInstance().addEventListener(GlobalEvent.ACTION_ATTACK_BACK, e => touches++);
            press("hold DownArrow");
            press("LeftControl", 30);
            press("release DownArrow");
            // The down attack must reach the boss, raising ACTION_ATTACK_BACK at least once, while
            // its hp stays at 74.
            Assert.True(touches > 0);
            Assert.Equal(74, hp.GetValue(boss));

            GamePorxy.getInstance().heroVO.isKuwu = true;
            GamePorxy.getInstance().hasKuwu = true;
            press("LeftAlt", 30);
            // hasKuwu is set by hand so LeftAlt can throw at once, and the kunai takes the boss to
            // 73.
            Assert.Equal(73, hp.GetValue(boss));
        }
    }
}
