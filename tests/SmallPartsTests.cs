/*
 * Tests small parts outside the main flow: the demo scene's store button, the confirm dialog,
 * three decoration movers and the MathUnitl helpers. Each test calls reset or sets its own random
 * seed, so the tests do not depend on the order they run in. The demo test shadows the desktop URL
 * opener through PATH with a shell script that writes the URL it receives to a file. It puts PATH
 * back in finally.
 */
using System;
using System.IO;
using System.Linq;
using Assets.scripts.mediators;
using Assets.scripts.model;
using Assets.scripts.unitl;
using Example;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class SmallPartsTests
    {
        [Fact]
        public void theDemoButtonOpensTheStorePageAndQuits()
        {
            string dir = Path.Combine(Path.GetTempPath(), "opener-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            string opener = Path.Combine(dir, "xdg-open"), seen = Path.Combine(dir, "seen.txt");
            // The script writes to a .part file and then renames it, so the polling below never
            // reads a half-written URL.
            File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" > " + seen + ".part && mv " + seen + ".part " + seen + "\n");
            // The script must be executable, or it would not run when the opener is looked up on
            // PATH.
            File.SetUnixFileMode(opener, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            string path = Environment.GetEnvironmentVariable("PATH");
            // Prepending the directory makes this script the xdg-open found first.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                reset();
                PlayerPrefs.SetInt("languageId", 2);
                PlayerLoop.startScene("demo");
                run(1);
                // Starting the demo scene deletes the languageId key that was set just before.
                Assert.False(PlayerPrefs.HasKey("languageId"));
                // step returns null when the input was taken, the same check press relies on.
                Assert.Null(Example.Screen.step("click btn"));
                Assert.True(PlayerLoop.quitRequested);
                // The opener runs as a separate process, so the test polls up to 100 times 50 ms,
                // about five seconds, for its file.
                for (int i = 0; i < 100 && !File.Exists(seen); i++) System.Threading.Thread.Sleep(50);
                Assert.StartsWith("https://", File.ReadAllText(seen));
            }
            finally
            {
                // Restoring PATH in finally keeps the fake opener away from later tests even when
                // an assert fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void theConfirmDialogCallsTheCallbackOfTheButtonPressed()
        {
            // Runs the whole check once per button, each time in a fresh world.
            foreach (string button in new[] { "ok", "exit" })
            {
                reset();
                GameObject dialog = Scenes.obj("okPanel");
                OKUIMediator ok = dialog.AddComponent<OKUIMediator>();
                Scenes.parts(ok);
                // The message object gets a UILabel so that setMsg has a label to write the text
                // into.
                ok.msgTxt.AddComponent<UILabel>();
                run(1);
                string called = null;
                // Both callbacks record which button fired and the value passed in, so the ok
                // button should give "ok 7".
                ok.setMsg("Sure?", o => called = "ok " + o, o => called = "exit " + o, 7);
                Assert.Equal("Sure?", ok.msgTxt.GetComponent<UILabel>().text);
                GameObject pressed = button == "ok" ? ok.okBtn : ok.exitBtn;
                // A call with false leaves the callback uncalled; only the call with true below
                // runs it.
                pressed.GetComponent<UIEventListener>().onPress(pressed, false);
                Assert.Null(called);
                pressed.GetComponent<UIEventListener>().onPress(pressed, true);
                run(1);
                Assert.Equal(button + " 7", called);
                // After the callback and one frame the dialog is destroyed, and Unity's overloaded
                // == reports a destroyed component as null.
                Assert.True(ok == null);
            }
        }

        [Fact]
        public void theDecorationsMoveAsTheirCommentsSay()
        {
            reset();
            Transform upDown = Scenes.obj("upDown").transform;
            upDown.gameObject.AddComponent<MoveUpDown>();
            Transform back = Scenes.obj("back").transform;
            back.gameObject.AddComponent<MoveBackObj>();
            Transform numDown = Scenes.obj("numDown", null, 0, -5.9f).transform;
            NumDown num = numDown.gameObject.AddComponent<NumDown>();
            run(1);
            // 50 fixed steps (one second) up by 0.01 each, then 50 down.
            run(60);
            Assert.Equal(0.5f, upDown.localPosition.y, 2);
            run(60);
            Assert.Equal(0f, upDown.localPosition.y, 2);
            // In those same 120 frames the back object has reached x 10.
            Assert.Equal(10f, back.localPosition.x, 1);
            // After 26 more seconds the back object is still short of x 75, and numDown has
            // climbed from -5.9 to above 0.
            run(60 * 26);
            Assert.True(back.localPosition.x < 75);
            Assert.True(numDown.localPosition.y > 0);
            num.isDown = false;
            run(1);
            float y = numDown.localPosition.y;
            run(60);
            // With isDown false, numDown rises 0.2 every 60 frames.
            Assert.Equal(y + 0.2f, numDown.localPosition.y, 2);
        }

        [Fact]
        public void mathHelpersKeepTheirEdgeCases()
        {
            // A fixed seed makes the random sequences the same on every run.
            UnityEngine.Random.InitState(3);
            int[] picked = MathUnitl.getRandomSequence(10, 10);
            // Picking 10 from 10 gives every value from 0 to 9 once, in some order.
            Assert.Equal(Enumerable.Range(0, 10), picked.OrderBy(i => i));
            Assert.Equal(3, MathUnitl.getRandomSequence(5, 3).Distinct().Count());

            FourPointVO box = new FourPointVO { lup = new Vector3(0, 2), rup = new Vector3(1, 2), ldp = new Vector3(0, 0) };
            // The box is defined by three corners. A point exactly on the corner (1, 2) counts as
            // inside, and one just past x 1 does not.
            Assert.True(MathUnitl.isInFourPoint(new Vector3(1, 2), box));
            Assert.False(MathUnitl.isInFourPoint(new Vector3(1.01f, 1), box));

            Assert.True(MathUnitl.IsSegmentIntersectionWithSegment(new Vector2(0, 0), new Vector2(2, 2), new Vector2(0, 2), new Vector2(2, 0)));
            // Segments that only touch at a shared endpoint (1, 1) count as intersecting.
            Assert.True(MathUnitl.IsSegmentIntersectionWithSegment(new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 1), new Vector2(2, 0)));
            Assert.False(MathUnitl.IsSegmentIntersectionWithSegment(new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1)));
            // Collinear segments that do not overlap do not intersect, nor do the parallel ones
            // above or the separate ones below.
            Assert.False(MathUnitl.IsSegmentIntersectionWithSegment(new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0), new Vector2(3, 0)));
            Assert.False(MathUnitl.IsSegmentIntersectionWithSegment(new Vector2(0, 0), new Vector2(1, 1), new Vector2(3, 0), new Vector2(2, 1)));

            // The default tolerance accepts a difference of 1e-7.
            Assert.True(MathUnitl.IsApproximately(1f, 1.0000001f));
            // The explicit tolerance is inclusive: 0.5 apart passes, 0.6 apart fails.
            Assert.True(MathUnitl.IsApproximately(1.0, 1.5, 0.5));
            Assert.False(MathUnitl.IsApproximately(1.0, 1.6, 0.5));
        }
    }
}
