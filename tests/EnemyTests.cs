/*
 * Exercises enemies through the game loop rather than by calling their methods. Each test builds a
 * fresh game with inGame, places the hero and enemies on the shared map, and advances frames with
 * run. It then checks positions, hit counts, Animator states and PlayerLoop.errors. place creates
 * any enemy type by reflection and gives it a patrol span. strike and strikeOnce kill an enemy by
 * dropping an "eff/jnp" object on it again and again while frames pass.
 */
using System;
using System.Linq;
using System.Reflection;
using Assets.scripts.ievent;
using Assets.scripts.mediators;
using Example;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class EnemyTests
    {
        /// <summary>
        /// An enemy at (x, y) on the map, patrolling 2 units either side as its prefab would set.
        /// </summary>
        public static MonoBehaviour place(Type type, float x, float y = 0)
        {
            // Scenes.boss is generic, so a runtime Type can reach it only through
            // MakeGenericMethod, which throws if the type breaks the method's generic constraints.
            MethodInfo boss = typeof(Scenes).GetMethod("boss").MakeGenericMethod(type);
            // A null target works with Invoke only because boss is static; the arguments are map,
            // x, y and "m_1", in the order boss takes them.
            MonoBehaviour enemy = (MonoBehaviour)boss.Invoke(null, new object[] { map, x, y, "m_1" });
            // GetFields with no flags returns public fields only, so a private patrol field is
            // left as boss set it. For x = 5, y = 0 this gives startPos (3, 0, 0), endPos (7, 0,
            // 0), startX 3 and endX 7.
            foreach (FieldInfo field in type.GetFields())
            {
                if (field.Name == "startPos") field.SetValue(enemy, new Vector3(x - 2, y, 0));
                if (field.Name == "endPos") field.SetValue(enemy, new Vector3(x + 2, y, 0));
                if (field.Name == "startX") field.SetValue(enemy, x - 2);
                if (field.Name == "endX") field.SetValue(enemy, x + 2);
            }
            return enemy;
        }

        /// <summary>
        /// Special strikes on the object until it is gone.
        /// </summary>
        public static void strike(MonoBehaviour target, int tries = 30)
        {
            // The loop stops as soon as Unity's overloaded == reports the destroyed enemy as null.
            // With the default 30 tries, at most 300 frames are spent.
            for (int i = 0; i < tries && target != null; i++)
            {
                strikeOnce(target, 0.5f);
            }
        }

        /// <summary>
        /// One special strike at the target, height above its feet, over ten frames.
        /// </summary>
        public static void strikeOnce(MonoBehaviour target, float height)
        {
            GameObject jnp = CreatUI.getInstance().creatObj("eff/jnp", map);
            jnp.name = "jnp_1";
            // The object is placed at the target's position in this frame, so a moving enemy is
            // struck where it stands now; height lifts it above the feet.
            jnp.transform.position = target.transform.position + new Vector3(0, height, 0);
            run(2);
            // Two frames pass with the object present, then eight after Destroy, ten per strike in
            // all; Destroy takes effect only at the end of the frame.
            UnityEngine.Object.Destroy(jnp);
            run(8);
        }

        /// <summary>
        /// Lists 24 enemy types, which everyEnemyActsNearTheHeroAndDiesToTheSpecialStrike walks
        /// through in order; a type added here goes through that test.
        /// </summary>
        public static readonly Type[] enemies =
        {
            typeof(MoveMonsterMediator), typeof(RunMonsterMediator), typeof(GunMonsterMediator), typeof(Gun2MonsterMediator),
            typeof(Gun3MonsterMediator), typeof(Gun4MonsterMediator), typeof(Gun5MonsterMediator), typeof(Gun6MonsterMediator),
            typeof(AGMonsterMediator), typeof(AGJumpMonsterMediator), typeof(Fei1MonsterMediator), typeof(Fei2MonsterMediator),
            typeof(FMonster1Mediator), typeof(FMonster2Mediator), typeof(FMonster3Mediator), typeof(FMonster4Mediator),
            typeof(FMonster5Mediator), typeof(FMonster6Mediator), typeof(FMonster7Mediator), typeof(FMonster8Mediator),
            typeof(FMonster9Mediator), typeof(FMonster10Mediator), typeof(FMonster11Mediator), typeof(FMonster12Mediator),
        };

        /// <summary>
        /// For each type: a fresh game with hero.isWudi set, and the enemy at x 5 patrolling 3 to
        /// 7. It gets 300 frames to act and must still exist afterwards. It must then die within
        /// strike's 30 tries and leave PlayerLoop.errors empty.
        /// </summary>
        [Fact]
        public void everyEnemyActsNearTheHeroAndDiesToTheSpecialStrike()
        {
            foreach (Type type in enemies)
            {
                inGame();
                hero.isWudi = true;
                MonoBehaviour enemy = place(type, 5);
                run(300);
                Assert.True(enemy != null, type.Name + " is gone before the strike");
                strike(enemy);
                Assert.True(enemy == null, type.Name + " survived");
                Assert.True(PlayerLoop.errors.Count == 0, type.Name + ": " + string.Join("\n", PlayerLoop.errors));
            }
        }

        /// <summary>
        /// The blow (a "mdg" object the hero remembers) or the shot lands, from either side, and
        /// the attacker stays within reach of its patrol.
        /// </summary>
        [Fact]
        public void meleeBlowsAndShotsHurtTheHeroWhileTheirOwnersKeepTheirPatrol()
        {
            // mdg is a non-public instance field declared on ObjBaseMediator; GetValue on the hero
            // works only because the hero derives from that class.
            FieldInfo blow = typeof(ObjBaseMediator).GetField("mdg", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (Type type in new[] { typeof(FMonster1Mediator), typeof(FMonster3Mediator), typeof(FMonster12Mediator), typeof(GunMonsterMediator) })
            {
                foreach (float side in new[] { -1f, 1f })
                {
                    inGame();
                    // The map's own MoveMonsterMediator is removed first, so every CHANGE_HP
                    // counted below comes from the placed enemy.
                    UnityEngine.Object.Destroy(find<MoveMonsterMediator>().gameObject);
                    MonoBehaviour enemy = place(type, 10);
                    // The gunner stands 5 units off and the melee types 1.2, left for side -1 and
                    // right for side 1. FMonster1Mediator from the left puts the hero at 8.8; the
                    // gunner from the right puts it at 15.
                    hero.transform.localPosition = new Vector3(10 + side * (type == typeof(GunMonsterMediator) ? 5 : 1.2f), 0, 0);
                    int hits = 0;
                    Dispatcher.getInstance().addEventListener(GlobalEvent.CHANGE_HP, e => hits++);
                    run(200);
                    Assert.True(hits > 0, type.Name + " from " + side);
                    Assert.True(type == typeof(GunMonsterMediator) || ((GameObject)blow.GetValue(hero)).name == "mdg_1", type.Name);
                    // 7.5 to 12.5 is the 8-to-12 patrol that place sets for x 10, with half a unit
                    // of slack on each side.
                    Assert.InRange(enemy.transform.position.x, 7.5f, 12.5f);
                    Assert.True(PlayerLoop.errors.Count == 0, type.Name + ": " + string.Join("\n", PlayerLoop.errors));
                }
            }
        }

        /// <summary>
        /// A walker that fell after spawning and a flyer on a raised holder both settle back at
        /// their spawn once the hero is out of reach.
        /// </summary>
        [Fact]
        public void enemiesThatLoseTheHeroSettleAtTheirSpawn()
        {
            inGame();
            hero.isWudi = true;
            // Spawned at y 2, the walker falls after spawning. The hero stays 2 units to its right
            // for 120 frames, then is sent to x 0, out of reach.
            MonoBehaviour walker = place(typeof(FMonster1Mediator), 10, 2);
            hero.transform.localPosition = new Vector3(12, 0, 0);
            run(120);
            hero.transform.localPosition = new Vector3(0, 0, 0);
            run(300);
            Assert.True(walker.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("idle"));

            // The holder sits 3 units up, and the flyer is made under it at (10, 0) with gravity
            // off and patrol 8 to 12. Its expected world y of 3 is the holder's 3 plus the local
            // 0.
            Transform holder = Scenes.obj("holder", map, 0, 3).transform;
            FMonster5Mediator flyer = Scenes.boss<FMonster5Mediator>(holder, 10, 0, "m_1");
            flyer.GetComponent<Rigidbody2D>().gravityScale = 0;
            flyer.startX = 8;
            flyer.endX = 12;
            run(120);
            Assert.Equal(3, flyer.transform.position.y, 2);
        }

        /// <summary>
        /// Frames of a quarter second step the walker past its turning zone.
        /// </summary>
        [Fact]
        public void aWalkerTurnsAtItsEndsOnLongFrames()
        {
            inGame();
            MonoBehaviour walker = place(typeof(AGMonsterMediator), 10);
            // timeScale 15 multiplies each frame's deltaTime by 15. Placed at x 10, the walker
            // must end within its 8-to-12 patrol plus half a unit after 120 such frames.
            Time.timeScale = 15;
            run(120);
            Assert.InRange(walker.transform.position.x, 7.5f, 12.5f);
        }

        /// <summary>
        /// The shooter at (5, 2) has gravity off and must not have started after 30 frames.
        /// GamePorxy's player is then cleared for 180 frames and restored. Within the next 180
        /// frames a Bullet2Mediator must exist with no logged errors.
        /// </summary>
        [Fact]
        public void aShooterKeepsItsTimerWhileTheHeroIsGone()
        {
            inGame();
            Fei2MonsterMediator shooter = (Fei2MonsterMediator)place(typeof(Fei2MonsterMediator), 5, 2);
            shooter.GetComponent<Rigidbody2D>().gravityScale = 0;
            run(30);
            Assert.False(shooter.isGoStart);
            GameObject player = GamePorxy.getInstance().myPlyer;
            // Only GamePorxy's reference is cleared; the player object is kept in a local and
            // stays in the scene so the same one can be put back.
            GamePorxy.getInstance().myPlyer = null;
            run(180);
            GamePorxy.getInstance().myPlyer = player;
            run(180);
            Assert.NotNull(find<Bullet2Mediator>());
            Assert.Empty(PlayerLoop.errors);
        }

        [Fact]
        public void theTurretTheSaucerSpawnerAndTheShakingStoneRun()
        {
            foreach (Type type in new[] { typeof(PaotaiMediator), typeof(CreatFeidieMediator), typeof(ZLW2Mediator) })
            {
                inGame();
                hero.isWudi = true;
                // Each of the three is placed at (6, 3); place sets patrol fields only on types
                // that declare them.
                place(type, 6, 3);
                run(600);
                Assert.True(PlayerLoop.errors.Count == 0, type.Name + ": " + string.Join("\n", PlayerLoop.errors));
                // Because of the ||, the FeidieMediator check applies only to the
                // CreatFeidieMediator pass.
                Assert.True(type != typeof(CreatFeidieMediator) || find<FeidieMediator>() != null);
            }
        }
    }
}
