// Test helper: a fresh world for each test, run through the example's scenes and the real loop.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.scripts.ievent;
using Assets.scripts.mediators;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public static class World
    {
        /// <summary>
        /// Forgets every object, listener and setting; PlayerPrefs go to a new empty file unless
        /// keepPrefs.
        /// </summary>
        public static void reset(bool keepPrefs = false)
        {
            PlayerLoop.reset();
            typeof(GamePorxy).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(Dispatcher).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            if (!keepPrefs)
            {
                Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
            }
            PlayerPrefs.reload();
            UnityEngine.Random.InitState(1);
            Scenes.register();
        }

        public static void start(string scene, bool keepPrefs = false)
        {
            reset(keepPrefs);
            PlayerLoop.startScene(scene);
        }

        public static void run(int frames)
        {
            for (int i = 0; i < frames; i++) PlayerLoop.frame();
        }

        /// <summary>
        /// Runs until the screen shows text, or fails after the given number of frames.
        /// </summary>
        public static void runUntil(string text, int frames = 1200)
        {
            for (int i = 0; i < frames; i++)
            {
                if (Screen.render().Contains(text)) return;
                PlayerLoop.frame();
            }
            throw new Exception("not seen: " + text + "\n" + Screen.render());
        }

        public static void runUntilScene(string scene, int frames = 1200)
        {
            for (int i = 0; i < frames && PlayerLoop.sceneName != scene; i++) PlayerLoop.frame();
            if (PlayerLoop.sceneName != scene) throw new Exception("scene " + PlayerLoop.sceneName + " is not " + scene);
        }

        /// <summary>
        /// Keys pressed together for one frame, then the given frames more.
        /// </summary>
        public static void press(string keys, int after = 0)
        {
            Assert.Null(Screen.step(keys));
            run(after);
        }

        public static string screen
        {
            get { return Screen.render(); }
        }

        public static T find<T>() where T : Component
        {
            return PlayerLoop.allObjects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// The title screen's main menu, ready for input.
        /// </summary>
        public static void toTitle(bool keepPrefs = false)
        {
            start("Loading", keepPrefs);
            run(2);
            press("Space");
            runUntilScene("start");
            runUntil(">  Start");
            run(60);
        }

        /// <summary>
        /// A new game in slot 0 on the given map, with the hero placed and in control.
        /// </summary>
        public static PlayerMediator inGame(int mapId = 0, bool keepPrefs = false)
        {
            start("Loading", keepPrefs);
            run(1);
            GamePorxy.getInstance().newGame(0);
            GamePorxy.getInstance().mapId = mapId;
            PlayerLoop.startScene("game");
            run(60);
            return hero;
        }

        public static PlayerMediator hero
        {
            get { return GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>(); }
        }

        public static Transform map
        {
            get { return GameObject.Find("map_" + GamePorxy.getInstance().mapId + "(Clone)").transform; }
        }
    }
}
