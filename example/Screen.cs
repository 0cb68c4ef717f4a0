// What the player sees, as text, and one step of input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.scripts.mediators;
using UnityEngine;

namespace Example
{
    public static class Screen
    {
        /// <summary>
        /// One line of input: key names pressed together for one frame, "hold KEY", "release KEY",
        /// "click NAME" (press and release a button) or "wait N" frames. Returns an error message,
        /// or null.
        /// </summary>
        public static string step(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                PlayerLoop.frame();
                return null;
            }
            if (words[0] == "wait")
            {
                int n;
                if (words.Length != 2 || !int.TryParse(words[1], out n)) return "usage: wait N";
                for (int i = 0; i < n && !PlayerLoop.quitRequested; i++) PlayerLoop.frame();
                return null;
            }
            if (words[0] == "click")
            {
                GameObject button = words.Length == 2 ? GameObject.Find(words[1]) : null;
                UIEventListener listener = button == null ? null : button.GetComponent<UIEventListener>();
                if (listener == null || listener.onPress == null) return "nothing to click: " + line;
                try
                {
                    listener.onPress(button, true);
                    listener.onPress(button, false);
                }
                catch (Exception e)
                {
                    // As in Unity, a script's exception is logged and the game goes on.
                    PlayerLoop.errors.Add(e);
                    Console.Error.WriteLine(e);
                }
                PlayerLoop.frame();
                return null;
            }
            bool hold = words[0] == "hold", release = words[0] == "release";
            var keys = new List<KeyCode>();
            foreach (string word in (hold || release) ? words.Skip(1) : words)
            {
                KeyCode key;
                if (!Enum.TryParse(word, out key) || key == KeyCode.None) return "unknown key: " + word;
                keys.Add(key);
            }
            foreach (KeyCode key in keys)
            {
                if (hold) Input.hold(key);
                else if (release) Input.release(key);
                else Input.press(key);
            }
            PlayerLoop.frame();
            return null;
        }

        /// <summary>
        /// The scene, every visible label on the screen in rows from the top, and in play the
        /// hero's position and stats.
        /// </summary>
        public static string render()
        {
            var text = new StringBuilder("== " + PlayerLoop.sceneName + "\n");
            var labels = new List<(float y, float x, string text)>();
            foreach (GameObject go in PlayerLoop.allObjects)
            {
                UILabel label = go.GetComponent<UILabel>();
                Vector3 p;
                if (label != null && label.text != "" && go.activeInHierarchy && visible(go.transform, out p)) labels.Add((p.y, p.x, label.text));
            }
            foreach (var row in labels.GroupBy(l => (int)Math.Round(l.y / 20)).OrderByDescending(g => g.Key))
            {
                text.Append(string.Join("  ", row.OrderBy(l => l.x).Select(l => l.text))).Append('\n');
            }
            GameObject hero = GamePorxy.getInstance().myPlyer;
            if (hero != null)
            {
                var vo = GamePorxy.getInstance().heroVO;
                Vector3 p = hero.transform.position;
                text.Append(string.Format("hero ({0:F1}, {1:F1})  hp {2}/{3}  mp {4}/{5}  money {6}\n", p.x, p.y, vo.hp, vo.maxHp, vo.mp, vo.maxMp, vo.money));
            }
            return text.ToString().TrimEnd('\n');
        }

        /// <summary>
        /// Seen when no widget or panel above it is transparent and it lies inside the 1920 x 1080
        /// screen of its UI Root.
        /// </summary>
        private static bool visible(Transform t, out Vector3 p)
        {
            p = t.position;
            for (Transform a = t; a != null; a = a.parent)
            {
                UIWidget w = a.GetComponent<UIWidget>();
                UIPanel panel = a.GetComponent<UIPanel>();
                if ((w != null && w.alpha <= 0.01f) || (panel != null && panel.alpha <= 0.01f)) return false;
                if (a.gameObject.name == "UI Root")
                {
                    p = t.position - a.position;
                    return Math.Abs(p.x) <= 960 && Math.Abs(p.y) <= 540;
                }
            }
            return true;
        }
    }
}
