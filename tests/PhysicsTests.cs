using System.Collections.Generic;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class Recorder : MonoBehaviour
    {
        public List<string> messages = new List<string>();
        public Vector2 normal;

        private void OnCollisionEnter2D(Collision2D coll)
        {
            messages.Add("enter " + coll.gameObject.name);
        }

        private void OnCollisionStay2D(Collision2D coll)
        {
            messages.Add("stay " + coll.gameObject.name);
            normal = coll.contacts[0].normal;
        }

        private void OnCollisionExit2D(Collision2D coll)
        {
            messages.Add("exit " + coll.gameObject.name);
        }
    }

    public class PhysicsTests
    {
        private static Recorder body(float y)
        {
            World.reset();
            Scenes.solid("floor_1", null, 0, -1, 10, 2);
            GameObject box = Scenes.solid("box", null, 0, y, 1, 1);
            box.AddComponent<Rigidbody2D>();
            return box.AddComponent<Recorder>();
        }

        [Fact]
        public void aBodyFallsAndRestsOnTheFloorWithAnUpwardNormal()
        {
            Recorder box = body(3);
            World.run(120);
            Assert.Equal(0.5f, box.transform.position.y, 2);
            Assert.Equal(0f, box.GetComponent<Rigidbody2D>().velocity.y, 2);
            Assert.Equal("enter floor_1", box.messages[0]);
            Assert.Contains("stay floor_1", box.messages);
            Assert.Equal(new Vector2(0, 1), box.normal);
        }

        [Fact]
        public void aTriggerColliderFallsThrough()
        {
            Recorder box = body(3);
            box.GetComponent<BoxCollider2D>().isTrigger = true;
            World.run(120);
            Assert.True(box.transform.position.y < -2);
            Assert.Empty(box.messages);
        }

        [Fact]
        public void leavingTheFloorSendsExit()
        {
            Recorder box = body(0.5f);
            World.run(5);
            box.GetComponent<Rigidbody2D>().AddForce(Vector3.up * 1000);
            World.run(10);
            Assert.Equal("enter floor_1", box.messages[0]);
            Assert.Equal("exit floor_1", box.messages[box.messages.Count - 1]);
        }

        [Fact]
        public void overlapCircleSeesOnlyTheGivenLayers()
        {
            World.reset();
            GameObject water = Scenes.solid("water", null, 0, 0, 2, 2);
            water.layer = 4;
            World.run(1);
            Assert.NotNull(Physics2D.OverlapCircle(new Vector2(1.2f, 0), 0.3f, 1 << 4));
            Assert.Null(Physics2D.OverlapCircle(new Vector2(1.2f, 0), 0.3f, 1 << 3));
            Assert.Null(Physics2D.OverlapCircle(new Vector2(2, 0), 0.3f, 1 << 4));
        }
    }
}
