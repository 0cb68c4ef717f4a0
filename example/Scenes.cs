// The engine's data for the example: the scenes and prefabs the game loads, as small object
// graphs holding just the components and fields the scripts read. There is no art.
using System;
using Assets.scripts.mediators;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        public static void register()
        {
            // "Loading" is the scene Program starts when it is given no argument; each builder
            // runs when its name is loaded, creating its objects at the root.
            PlayerLoop.registerScene("Loading", () => obj("Loading").AddComponent<LoadingSceneMediator>());
            PlayerLoop.registerScene("startCG", startCG);
            PlayerLoop.registerScene("start", start);
            PlayerLoop.registerScene("endCG", endCG);
            PlayerLoop.registerScene("demo", demo);
            PlayerLoop.registerPrefab("ui/startPanel", startPanel);
            PlayerLoop.registerPrefab("ui/laPanel", laPanel);
            PlayerLoop.registerPrefab("ui/ctrPanel", ctrPanel);
            PlayerLoop.registerPrefab("ui/savePanel", savePanel);
            registerGame();
        }

        /// <summary>
        /// SetParent with false keeps the new object's local values as they are, so (x, y) is
        /// relative to the parent wherever the parent sits: obj("up", cam.transform, 0, 5) stays 5
        /// above the camera as it moves. A null parent leaves the object at the root, and z is
        /// always 0.
        /// </summary>
        public static GameObject obj(string name, Transform parent = null, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>
        /// The text defaults to "", and Screen.render skips empty labels, so such a label stays
        /// unseen until a script fills it in.
        /// </summary>
        public static GameObject label(string name, Transform parent, float x, float y, string text = "")
        {
            GameObject go = obj(name, parent, x, y);
            go.AddComponent<UILabel>().text = text;
            return go;
        }

        /// <summary>
        /// A UISprite only, with no SpriteRenderer; Screen.visible reads its alpha as a widget when
        /// deciding whether the labels under it show.
        /// </summary>
        public static GameObject sprite(string name, Transform parent, float x = 0, float y = 0)
        {
            GameObject go = obj(name, parent, x, y);
            go.AddComponent<UISprite>();
            return go;
        }

        /// <summary>
        /// "UI Root/Camera", the parent of the screen's panels.
        /// </summary>
        public static Transform uiRoot(Transform parent = null)
        {
            // The Camera child is returned, not the root, so panels go under "UI Root/Camera";
            // Screen.visible measures their positions from "UI Root" and hides anything beyond 960
            // across or 540 up or down.
            GameObject root = obj("UI Root", parent);
            return obj("Camera", root.transform).transform;
        }

        private static void startCG()
        {
            StartCGSceneMediator cg = obj("cg", uiRoot()).AddComponent<StartCGSceneMediator>();
            cg.sprite = sprite("sprite", cg.transform);
            cg.txt = label("txt", cg.transform, 0, -400);
        }

        /// <summary>
        /// The demo's end screen: one button, "click btn".
        /// </summary>
        private static void demo()
        {
            Transform camera = uiRoot();
            Assets.scripts.unitl.Demo demo = obj("demo", camera).AddComponent<Assets.scripts.unitl.Demo>();
            // The button hangs from the camera beside the demo object, not under it, so a "click
            // btn" finds it by name.
            demo.btn = label("btn", camera, 0, -200, "Get the full game");
            label("msg", camera, 0, 100, "Thank you for playing the demo");
        }

        private static void endCG()
        {
            EndCGSceneMediator cg = obj("endCG", uiRoot()).AddComponent<EndCGSceneMediator>();
            cg.sprite = sprite("sprite", cg.transform);
            cg.bai = sprite("bai", cg.transform);
            cg.txt = label("txt", cg.transform, 0, -400);
            cg.end = label("end", cg.transform, 0, 0, "The End");
        }

        private static void start()
        {
            GameObject root = obj("start", uiRoot());
            StartSceneMediator scene = root.AddComponent<StartSceneMediator>();
            // The title screen has no hero, so a HeroControl sits on its root.
            root.AddComponent<HeroControl>();
            scene.title = sprite("title", root.transform, 0, 300);
            scene.titlePic = sprite("titlePic", root.transform);
            scene.v = label("v", root.transform, 850, -500);
        }

        private static GameObject startPanel()
        {
            GameObject panel = obj("startPanel");
            StartUIMediator ui = panel.AddComponent<StartUIMediator>();
            ui.jt = label("jt", panel.transform, -150, 100, ">");
            string[] names = { "Start", "Controls", "Language", "Quit" };
            ui.btnArr = new GameObject[names.Length];
            // Entries step down 100 from y 100 (100, 0, -100, -200); jt starts beside the first.
            for (int i = 0; i < names.Length; i++) ui.btnArr[i] = label("btn" + i, panel.transform, 0, 100 - 100 * i, names[i]);
            return panel;
        }

        private static GameObject laPanel()
        {
            GameObject panel = obj("laPanel");
            LaUIMediator ui = panel.AddComponent<LaUIMediator>();
            ui.jt = label("jt", panel.transform, 0, 0, ">");
            ui.labelArr = new GameObject[27];
            // Three columns of nine: i / 9 picks x -600, 0 or 600, and i % 9 steps y down 80 from
            // 360. For i = 10, x is 0 and y is 280.
            for (int i = 0; i < 27; i++) ui.labelArr[i] = label("la" + i, panel.transform, -600 + 600 * (i / 9), 360 - 80 * (i % 9));
            return panel;
        }

        /// <summary>
        /// The controls screen: keyLabel 0-5 in the left column, 6-11 in the right, 12 below.
        /// </summary>
        public static GameObject ctrPanel()
        {
            GameObject panel = obj("ctrPanel");
            CtrUIMediator ui = panel.AddComponent<CtrUIMediator>();
            ui.kuang = label("kuang", panel.transform, 0, 0, "*");
            string[] captions = { "Music", "Up", "Down", "Left", "Right", "Attack", "Sound", "Jump", "Shadow", "Kunai", "Pause", "" };
            ui.keyLabel = new GameObject[13];
            for (int i = 0; i < 12; i++)
            {
                // For i = 7 the key sits at (600, 200) and its caption at (350, 200), 250 to its
                // left.
                float x = i < 6 ? -300 : 600, y = 300 - 100 * (i % 6);
                label("caption" + i, panel.transform, x - 250, y, captions[i]);
                ui.keyLabel[i] = label("key" + i, panel.transform, x, y);
            }
            // Slot 11 has an empty caption, so its key label carries the text itself; slot 12 lies
            // outside the loop and is added below it.
            ui.keyLabel[11].GetComponent<UILabel>().text = "Default keys";
            ui.keyLabel[12] = label("key12", panel.transform, 0, -400, "Save and back");
            return panel;
        }

        private static GameObject savePanel()
        {
            GameObject panel = obj("savePanel");
            SaveUIMediator ui = panel.AddComponent<SaveUIMediator>();
            ui.jt = label("jt", panel.transform, -300, 100, ">");
            ui.btnArr = new GameObject[3];
            // The slots start empty and stay hidden until SaveUIMediator writes their text.
            for (int i = 0; i < 3; i++) ui.btnArr[i] = label("slot" + i, panel.transform, 0, 100 - 100 * i);
            return panel;
        }
    }
}
