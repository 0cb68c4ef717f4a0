/*
 * Drives the hero's attacks through key presses and checks their effect on the walker monster,
 * boss 7, the kunai and the pause menu. Each test starts a fresh game with inGame(), turns skills
 * on through flags on GamePorxy's heroVO, and places the hero relative to its target. It then
 * presses keys and checks the results. A target's private "hp" field is read by reflection,
 * destruction is checked by comparing the Unity object with null, and events are counted through
 * Dispatcher listeners. Frame-based timing comes from PlayerLoop, so results depend on its fixed
 * 1/60 s frames.
 */
using System.Reflection;
using Assets.scripts.control;
using Assets.scripts.ievent;
using Assets.scripts.mediators;
using Example;
using Spine.Unity;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class AttackTests
    {
        private static int shakes;

        /// <summary>
        /// Zeroes the static counter before listening, so a count left by an earlier test does not
        /// carry over; every ZHENGPING event adds its integer data to the total.
        /// </summary>
        private static void countShakes()
        {
            shakes = 0;
            Dispatcher.getInstance().addEventListener(GlobalEvent.ZHENGPING, e => shakes += (int)e.data);
        }

        [Fact]
        public void slashesKillTheWalkerAndShakeTheCamera()
        {
            inGame();
            countShakes();
            MoveMonsterMediator walker = find<MoveMonsterMediator>();
            // The hero stands 1.2 to the left of the walker, measured from the walker's current
            // position.
            hero.transform.localPosition = new Vector3(walker.transform.position.x - 1.2f, 0, 0);
            for (int i = 0; i < 3; i++)
            {
                press("LeftControl", 30);
                // The walker moves between slashes, so the hero is placed 1.2 left of it again
                // before the next press.
                hero.transform.localPosition = new Vector3(walker.transform.position.x - 1.2f, 0, 0);
            }
            Assert.True(walker == null);
            // The total of the shake amounts over the three slashes must come to 6.
            Assert.Equal(6, shakes);
        }

        /// <summary>
        /// Two attacks 0.12 s apart: the plain slash is still out and the second is lost, the
        /// quick one is over and strikes again. Only the long slash reaches a walker 2.2 away.
        /// </summary>
        [Fact]
        public void theQuickSlashStrikesAgainSoonerAndTheLongSlashReachesFurther()
        {
            // The field is declared on ObjBaseMediator, so this one FieldInfo reads the hp of any
            // walker derived from it.
            FieldInfo hp = typeof(ObjBaseMediator).GetField("hp", BindingFlags.NonPublic | BindingFlags.Instance);
            // The loop runs each case twice, skill off then on; inGame() rebuilds the world so the
            // flags set in one pass start clean in the next.
            foreach (bool skill in new[] { false, true })
            {
                inGame();
                GamePorxy.getInstance().heroVO.isAttackSpeed = skill;
                MoveMonsterMediator walker = find<MoveMonsterMediator>();
                hero.transform.localPosition = new Vector3(walker.transform.position.x - 1.2f, 0, 0);
                press("LeftControl", 7);
                press("LeftControl", 20);
                // From the three hits that kill a walker (see the first test), hp 2 means one hit
                // landed and hp 1 means both presses hit. Without the skill the answer is 2, and
                // with isAttackSpeed it is 1.
                Assert.Equal(skill ? 1 : 2, (int)hp.GetValue(walker));

                inGame();
                GamePorxy.getInstance().heroVO.isLongAttack = skill;
                walker = find<MoveMonsterMediator>();
                hero.transform.localPosition = new Vector3(walker.transform.position.x - 2.2f, 0, 0);
                press("LeftControl", 20);
                // At 2.2 away the plain slash misses and hp stays 3; with isLongAttack it hits and
                // hp drops to 2.
                Assert.Equal(skill ? 2 : 3, (int)hp.GetValue(walker));
            }
        }

        [Fact]
        public void theKunaiSticksInAFloorAndTheHeroTeleportsToIt()
        {
            inGame();
            GamePorxy.getInstance().heroVO.isKuwu = true;
            Scenes.solid("floor_2", map, 6, 1, 1, 2);
            press("LeftAlt", 60);
            KuwuMediator kunai = find<KuwuMediator>();
            float x = kunai.transform.position.x;
            // The kunai must come to rest between x 5 and 5.5 after meeting the floor_2 block
            // built at x 6.
            Assert.True(x > 5 && x < 5.5f);
            // While the kunai is out, hasKuwu is false, and it turns true again once the hero has
            // teleported.
            Assert.False(GamePorxy.getInstance().hasKuwu);
            press("LeftAlt", 30);
            // After the second LeftAlt, the hero must stand within 0.15 of the kunai's x, and the
            // kunai itself must be destroyed.
            Assert.True(System.Math.Abs(x - hero.transform.position.x) < 0.15f);
            Assert.True(GamePorxy.getInstance().hasKuwu);
            Assert.True(kunai == null);
        }

        [Fact]
        public void onlyADownAttackHurtsBoss7()
        {
            inGame();
            GameObject boss = Scenes.solid("am_boss7", map, 4, 1, 1, 2);
            boss.AddComponent<SkeletonAnimation>();
            boss.AddComponent<Rigidbody2D>();
            Boss7Mediator boss7 = boss.AddComponent<Boss7Mediator>();
            FieldInfo hp = typeof(Boss7Mediator).GetField("hp", BindingFlags.NonPublic | BindingFlags.Instance);
            hero.transform.localPosition = new Vector3(2.5f, 0, 0);
            run(30);
            press("LeftControl", 30);
            // A plain slash from the side must leave the boss at 20 hp.
            Assert.Equal(20, hp.GetValue(boss7));

            GamePorxy.getInstance().heroVO.isDownAttack = true;
            hero.transform.localPosition = new Vector3(4, 4, 0);
            // The hero is put above the boss at (4, 4) and given two frames before the down key is
            // held.
            run(2);
            press("hold DownArrow");
            press("LeftControl", 20);
            // Holding DownArrow while attacking from above takes exactly one point, 20 to 19.
            Assert.Equal(19, hp.GetValue(boss7));
        }

        [Fact]
        public void theChargeNeedsTheSkillAndHurtsAWalkerOnContact()
        {
            inGame();
            MoveMonsterMediator walker = find<MoveMonsterMediator>();
            hero.transform.localPosition = new Vector3(walker.transform.position.x - 3, 0, 0);
            press("hold LeftControl", 40);
            press("release LeftControl", 30);
            // Without isChonji, holding and releasing the attack key never starts the charge.
            Assert.False(hero.isCF);
            GamePorxy.getInstance().heroVO.isChonji = true;
            // The second attempt starts 2 away instead of 3, after the walker may have moved
            // during the first.
            hero.transform.localPosition = new Vector3(walker.transform.position.x - 2, 0, 0);
            press("hold LeftControl", 40);
            press("release LeftControl");
            Assert.True(hero.isCF);
            run(30);
            Assert.False(hero.isCF);
            // Contact during the charge leaves the hero at 4 hp and takes the walker from 3 to 2.
            Assert.Equal(4, GamePorxy.getInstance().heroVO.hp);
            Assert.Equal(2, (int)typeof(ObjBaseMediator).GetField("hp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(walker));
        }

        [Fact]
        public void theSpecialStrikeSpendsManaAndKills()
        {
            inGame();
            GamePorxy.getInstance().heroVO.isJNP = true;
            MoveMonsterMediator walker = find<MoveMonsterMediator>();
            hero.transform.localPosition = new Vector3(walker.transform.position.x - 1, 0, 0);
            press("hold UpArrow");
            press("LeftControl", 5);
            // With UpArrow held, the strike spends all the mana and kills the walker at once.
            Assert.Equal(0, GamePorxy.getInstance().heroVO.mp);
            Assert.True(walker == null);
            press("LeftControl", 20);
            // A second attempt with no mana must not drive mp below 0.
            Assert.Equal(0, GamePorxy.getInstance().heroVO.mp);
        }

        [Fact]
        public void theShadowFormFliesAndStops()
        {
            inGame();
            GamePorxy.getInstance().heroVO.isChangeHD = true;
            press("LeftShift");
            Assert.True(hero.isHD && hero.hd.activeSelf);
            Assert.Equal(0, GamePorxy.getInstance().heroVO.mp);
            press("hold UpArrow", 59);
            press("release UpArrow", 30);
            // Flying up for 59 frames must leave the hero at y 2.1, checked to one decimal place.
            Assert.Equal(2.1f, hero.transform.position.y, 1);
            press("LeftShift", 60);
            Assert.False(hero.isHD);
            // Leaving the form puts the hero back down near y 0.
            Assert.Equal(0f, hero.transform.position.y, 1);
            press("LeftShift");
            // With the mana already spent, LeftShift no longer turns the form on.
            Assert.False(hero.isHD);
        }

        [Fact]
        public void thePauseMenuStopsTimeAndRebindsKeys()
        {
            inGame();
            press("Escape", 40);
            // PlayerLoop skips every fixed step while timeScale is 0, yet Update still runs, so
            // the menu keeps reading keys.
            Assert.Equal(0, Time.timeScale);
            Assert.Contains(">  Continue", screen);
            press("DownArrow");
            press("Return", 70);
            press("DownArrow");
            press("Return", 10);
            press("W");
            for (int i = 0; i < 5; i++) press("DownArrow");
            press("Return", 70);
            // The W pressed while rebinding becomes the move-up key, and the menu returns to its
            // Controls line.
            Assert.Equal("W", GamePorxy.getInstance().heroVO.key_moveU);
            Assert.Contains(">  Controls", screen);
            // The asserts expect W, now the up key, to bring the cursor back to Continue, so that
            // Return resumes play with timeScale 1 and control returned to the hero.
            press("W");
            press("Return", 40);
            Assert.Equal(1, Time.timeScale);
            Assert.False(hero.notCtr);
            Assert.DoesNotContain("Continue", screen);

            press("Escape", 40);
            press("DownArrow");
            press("DownArrow");
            // One frame is enough, because PlayerLoop switches to the pending scene at the end of
            // the same frame.
            press("Return", 1);
            Assert.Equal("start", PlayerLoop.sceneName);
        }
    }
}
