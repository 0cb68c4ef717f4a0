/*
 * Tests hazards, switches and platforms. Each one is built as a box from Scenes.solid with its
 * mediator added, and the hero is placed beside it while frames run. Checks read hp on
 * GamePorxy.heroVO, the hero's position and death, and where moving pieces end up after startPos
 * and endPos are set. A second inGame inside a test rebuilds the game before the next part.
 * PlatformTests, in the second namespace block, follows the same pattern for floors and the moving
 * spike.
 */
using System;
using Assets.scripts.ievent;
using Assets.scripts.mediators;
using Example;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class HazardTests
    {
        private static T hazard<T>(string name, float x, float y, float w, float h) where T : MonoBehaviour
        {
            // Scenes.solid centres the box at (x, y) with size (w, h). The added component is
            // returned typed as T so callers can set id, startPos or endPos directly.
            return (T)Scenes.solid(name, map, x, y, w, h).AddComponent(typeof(T));
        }

        [Fact]
        public void eachHazardHurtsByItsRuleOncePerInvulnerableTime()
        {
            // Each pair is a hazard type and the hp it takes from the full 4. DiciMediator,
            // ChilunMediator and CuibaiMediator take 3, leaving 1; JGMediator takes 1, leaving 3.
            foreach (var (type, damage) in new[] { (typeof(DiciMediator), 3), (typeof(ChilunMediator), 3), (typeof(CuibaiMediator), 3), (typeof(JGMediator), 1) })
            {
                inGame();
                GameObject go = Scenes.solid("trap_1", map, 2.5f, 0.5f, 1, 1);
                MonoBehaviour trap = (MonoBehaviour)go.AddComponent(type);
                // Types that declare startPos and endPos get both set to the trap's own centre, so
                // they stay put during the check.
                foreach (var field in new[] { "startPos", "endPos" })
                {
                    if (type.GetField(field) != null) type.GetField(field).SetValue(trap, new Vector3(2.5f, 0.5f, 0));
                }
                // The hero starts 0.7 left of the trap's centre and walks into it for 10 frames.
                hero.transform.localPosition = new Vector3(1.8f, 0, 0);
                press("hold RightArrow", 10);
                Assert.True(4 - damage == GamePorxy.getInstance().heroVO.hp, type.Name);
                // Thirty more frames pressed against the trap must take no further hp: the
                // once-per-invulnerable-time rule.
                run(30);
                Assert.Equal(4 - damage, GamePorxy.getInstance().heroVO.hp);
                press("release RightArrow");
                Assert.Empty(PlayerLoop.errors);
            }
        }

        [Fact]
        public void fireThrowsTheHeroBackAndTheCrusherKills()
        {
            inGame();
            hazard<HuoMediator>("huo_1", 3, 0.5f, 1, 1);
            hero.transform.localPosition = new Vector3(2.2f, 0, 0);
            run(10);
            // Fire at x 3 and the hero at 2.2: within 10 frames the hero must be pushed back past
            // x 2.
            Assert.True(hero.transform.position.x < 2);

            hero.transform.localPosition = new Vector3(8, 0, 0);
            // Velocity is zeroed after the move so any push left over from the fire does not carry
            // the hero away from the crusher.
            hero.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            // Both crusher halves use JiyaUpMediator and differ only by name. A thin jiya_down
            // slab lies on the floor at x 8, and jiya_up runs from y 3 down to 1.6 with isGoEnd
            // set.
            hazard<JiyaUpMediator>("jiya_down", 8, 0.05f, 1, 0.1f);
            JiyaUpMediator up = hazard<JiyaUpMediator>("jiya_up", 8, 3, 1, 1);
            up.startPos = new Vector3(8, 3, 0);
            up.endPos = new Vector3(8, 1.6f, 0);
            up.isGoEnd = true;
            run(120);
            Assert.True(hero.isDeath);
        }

        [Fact]
        public void aStoneShakesFallsAndHurtsAndACrumblingFloorDrops()
        {
            inGame();
            hero.transform.localPosition = new Vector3(4, 0, 0);
            // The stone spawner sits 5 units straight above the hero on a tiny trigger box.
            hazard<CreatZLWMediator>("zlw_1", 4, 5, 0.1f, 0.1f).GetComponent<BoxCollider2D>().isTrigger = true;
            run(50);
            ZLWMediator stone = find<ZLWMediator>();
            // After 50 frames a ZLWMediator must exist and still be at about y 5, shaking in place
            // rather than falling.
            Assert.Equal(5f, stone.transform.position.y, 1);
            run(120);
            // 120 frames later the stone has hurt once, 4 to 3 hp, and is destroyed.
            Assert.Equal(3, GamePorxy.getInstance().heroVO.hp);
            Assert.True(stone == null);

            // The floor is centred at y 3 and is 0.5 high, so its top is 3.25, where the hero
            // dropped from y 4 stands after 60 frames. FreezeAll holds the body at first. Within
            // 120 more frames it must be below y 2, and within 300 after that it must be gone.
            GameObject floor = Scenes.solid("floor_down", map, 12, 3, 2, 0.5f);
            floor.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            floor.AddComponent<DownFloorMediator>();
            hero.transform.localPosition = new Vector3(12, 4, 0);
            run(60);
            Assert.Equal(3.25f, hero.transform.position.y, 1);
            run(120);
            Assert.True(floor.transform.position.y < 2);
            run(300);
            Assert.True(floor == null);
            Assert.Empty(PlayerLoop.errors);
        }

        /// <summary>
        /// The switch has id 2, and the hero at x 2 hits it with LeftControl. Only the id 2 barrier
        /// hides its jg; id 3 stays active. The id 2 door rises from 1 to 3 within 150 frames, and
        /// the barrier's jg returns within 300 more.
        /// </summary>
        [Fact]
        public void aSwitchOpensOnlyTheBarrierAndDoorOfItsId()
        {
            inGame();
            KZQMediator kzq = hazard<KZQMediator>("kzq_1", 3, 0.5f, 0.5f, 1);
            kzq.id = 2;
            Scenes.parts(kzq);
            AutoJGPMediator barrier = Scenes.obj("barrier", map).AddComponent<AutoJGPMediator>();
            barrier.id = 2;
            Scenes.parts(barrier);
            AutoJGPMediator other = Scenes.obj("other", map).AddComponent<AutoJGPMediator>();
            other.id = 3;
            Scenes.parts(other);
            AutoDoorMediator door = hazard<AutoDoorMediator>("door_1", 15, 1, 1, 2);
            door.id = 2;
            door.startPos = new Vector3(15, 1, 0);
            door.endPos = new Vector3(15, 3, 0);
            hero.transform.localPosition = new Vector3(2, 0, 0);
            run(10);
            press("LeftControl", 10);
            Assert.False(barrier.jg.activeSelf);
            Assert.True(other.jg.activeSelf);
            run(150);
            Assert.Equal(3f, door.transform.position.y, 1);
            run(300);
            Assert.True(barrier.jg.activeSelf);
        }
    }
}

namespace Tests
{
    public class PlatformTests
    {
        /// <summary>
        /// A floor centred at y 2.75 and 0.5 high has its top at 3.0. The hero dropped onto it from
        /// y 4 must become a child of its transform within 60 frames. It must then keep the same x
        /// gap, to one decimal, while the floor moves past 7 toward 12.
        /// </summary>
        [Fact]
        public void platformsCarryTheHeroAndMoveWhenStruck()
        {
            inGame();
            GameObject floor = Scenes.solid("floor_move", map, 6, 2.75f, 2, 0.5f);
            MoveFloorMediator moving = floor.AddComponent<MoveFloorMediator>();
            moving.startPos = new Vector3(6, 2.75f, 0);
            moving.endPos = new Vector3(12, 2.75f, 0);
            hero.transform.localPosition = new Vector3(6, 4, 0);
            run(60);
            Assert.Equal(floor.transform, hero.transform.parent);
            float gap = hero.transform.position.x - floor.transform.position.x;
            run(60);
            Assert.True(floor.transform.position.x > 7);
            Assert.Equal(gap, hero.transform.position.x - floor.transform.position.x, 1);

            // A new inGame rebuilds the game. The struck floor stays at y 0.5 for 10 frames and
            // rises to 3 only after the hero at x 2 attacks with LeftControl.
            inGame();
            AttackFloorMediator struck = Scenes.solid("floor_attack", map, 3, 0.5f, 0.5f, 1).AddComponent<AttackFloorMediator>();
            struck.startPos = new Vector3(3, 0.5f, 0);
            struck.endPos = new Vector3(3, 3, 0);
            Scenes.parts(struck);
            hero.transform.localPosition = new Vector3(2, 0, 0);
            run(10);
            Assert.Equal(0.5f, struck.transform.position.y, 1);
            press("LeftControl", 180);
            Assert.Equal(3f, struck.transform.position.y, 1);

            // The spike wall at x -1 with startPosX 4 holds still for 30 frames. Once the hero
            // stands at 4.5, beyond 4, it must pass x 0 within 30 frames.
            MoveDiciMediator wall = Scenes.obj("dici_move", map, -1, 0).AddComponent<MoveDiciMediator>();
            wall.startPosX = 4;
            run(30);
            Assert.Equal(-1f, wall.transform.position.x, 1);
            hero.transform.localPosition = new Vector3(4.5f, 0, 0);
            run(30);
            Assert.True(wall.transform.position.x > 0);
            Assert.Empty(PlayerLoop.errors);
        }
    }
}
