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
            MethodInfo boss = typeof(Scenes).GetMethod("boss").MakeGenericMethod(type);
            MonoBehaviour enemy = (MonoBehaviour)boss.Invoke(null, new object[] { map, x, y, "m_1" });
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
            jnp.transform.position = target.transform.position + new Vector3(0, height, 0);
            run(2);
            UnityEngine.Object.Destroy(jnp);
            run(8);
        }

        public static readonly Type[] enemies =
        {
            typeof(MoveMonsterMediator), typeof(RunMonsterMediator), typeof(GunMonsterMediator), typeof(Gun2MonsterMediator),
            typeof(Gun3MonsterMediator), typeof(Gun4MonsterMediator), typeof(Gun5MonsterMediator), typeof(Gun6MonsterMediator),
            typeof(AGMonsterMediator), typeof(AGJumpMonsterMediator), typeof(Fei1MonsterMediator), typeof(Fei2MonsterMediator),
            typeof(FMonster1Mediator), typeof(FMonster2Mediator), typeof(FMonster3Mediator), typeof(FMonster4Mediator),
            typeof(FMonster5Mediator), typeof(FMonster6Mediator), typeof(FMonster7Mediator), typeof(FMonster8Mediator),
            typeof(FMonster9Mediator), typeof(FMonster10Mediator), typeof(FMonster11Mediator), typeof(FMonster12Mediator),
        };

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
            FieldInfo blow = typeof(ObjBaseMediator).GetField("mdg", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (Type type in new[] { typeof(FMonster1Mediator), typeof(FMonster3Mediator), typeof(FMonster12Mediator), typeof(GunMonsterMediator) })
            {
                foreach (float side in new[] { -1f, 1f })
                {
                    inGame();
                    UnityEngine.Object.Destroy(find<MoveMonsterMediator>().gameObject);
                    MonoBehaviour enemy = place(type, 10);
                    hero.transform.localPosition = new Vector3(10 + side * (type == typeof(GunMonsterMediator) ? 5 : 1.2f), 0, 0);
                    int hits = 0;
                    Dispatcher.getInstance().addEventListener(GlobalEvent.CHANGE_HP, e => hits++);
                    run(200);
                    Assert.True(hits > 0, type.Name + " from " + side);
                    Assert.True(type == typeof(GunMonsterMediator) || ((GameObject)blow.GetValue(hero)).name == "mdg_1", type.Name);
                    Assert.InRange(enemy.transform.position.x, 7.5f, 12.5f);
                    Assert.True(PlayerLoop.errors.Count == 0, type.Name + ": " + string.Join("\n", PlayerLoop.errors));
                }
            }
        }

        [Fact]
        public void theTurretTheSaucerSpawnerAndTheShakingStoneRun()
        {
            foreach (Type type in new[] { typeof(PaotaiMediator), typeof(CreatFeidieMediator), typeof(ZLW2Mediator) })
            {
                inGame();
                hero.isWudi = true;
                place(type, 6, 3);
                run(600);
                Assert.True(PlayerLoop.errors.Count == 0, type.Name + ": " + string.Join("\n", PlayerLoop.errors));
                Assert.True(type != typeof(CreatFeidieMediator) || find<FeidieMediator>() != null);
            }
        }
    }
}
