using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// Base of every mediator. Start runs init() once; each Update fires the due invoke calls,
    /// steps the moveTo and danchu tweens, then runs gameUpdate(). Timers count unscaled time and
    /// tweens step once a frame, so menus work while the game is paused at timeScale 0. Pending
    /// calls wait while the object is inactive and die with it.
    /// </summary>
    public class GameBaseMediator : MonoBehaviour
    {
        private class InvokeItem
        {
            public Action<object> fn;
            public float time;
            public object data;
        }

        private class MoveItem
        {
            public Vector3 step;
            public Vector3 target;
            public int steps;
            public Action<GameObject> done;
        }

        private class DanchuItem
        {
            public UIWidget widget;
            public float alpha;
            public float step;
            public float delay;
            public Action<GameObject> done;
        }

        private readonly List<InvokeItem> invokeList = new List<InvokeItem>();
        private readonly Dictionary<GameObject, MoveItem> moveDic = new Dictionary<GameObject, MoveItem>();
        private readonly Dictionary<GameObject, DanchuItem> danchuDic = new Dictionary<GameObject, DanchuItem>();
        /// <summary>
        /// A once-only latch for subclasses.
        /// </summary>
        protected bool cw;

        private void Start()
        {
            init();
        }

        private void Update()
        {
            runInvoke();
            runMove();
            runDanchu();
            gameUpdate();
        }

        protected virtual void init()
        {
        }

        protected virtual void gameUpdate()
        {
        }

        /// <summary>
        /// Calls fn(data) after delay seconds of unscaled time.
        /// </summary>
        public void invoke(Action<object> fn, float delay, object data = null)
        {
            invokeList.Add(new InvokeItem { fn = fn, time = delay, data = data });
        }

        /// <summary>
        /// Slides obj's localPosition to (x, y, 0) in steps frames, then calls done(obj). A new
        /// moveTo on the same object replaces the old one.
        /// </summary>
        public void moveTo(GameObject obj, float x, float y, int steps, Action<GameObject> done = null)
        {
            Vector3 target = new Vector3(x, y, 0);
            steps = Math.Max(steps, 1);
            moveDic[obj] = new MoveItem { step = (target - obj.transform.localPosition) / steps, target = target, steps = steps, done = done };
        }

        /// <summary>
        /// Fades: after delay seconds, lowers the widget's alpha by step each frame until it
        /// reaches alpha, then calls done(obj).
        /// </summary>
        public void danchu(GameObject obj, float alpha, float step, float delay, Action<GameObject> done)
        {
            danchuDic[obj] = new DanchuItem { widget = obj.GetComponent<UIWidget>(), alpha = alpha, step = step, delay = delay, done = done };
        }

        private void runInvoke()
        {
            List<InvokeItem> due = new List<InvokeItem>();
            foreach (InvokeItem item in invokeList)
            {
                item.time -= Time.unscaledDeltaTime;
                if (item.time <= 0.0001f)
                {
                    due.Add(item);
                }
            }
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (InvokeItem item in due)
            {
                invokeList.Remove(item);
                if (this == null)
                {
                    return;
                }
                item.fn(item.data);
            }
        }

        private void runMove()
        {
            foreach (KeyValuePair<GameObject, MoveItem> pair in new List<KeyValuePair<GameObject, MoveItem>>(moveDic))
            {
                GameObject obj = pair.Key;
                MoveItem item = pair.Value;
                if (moveDic.ContainsKey(obj) && moveDic[obj] != item)
                {
                    continue;
                }
                if (obj == null)
                {
                    moveDic.Remove(obj);
                    continue;
                }
                item.steps--;
                obj.transform.localPosition = item.steps <= 0 ? item.target : obj.transform.localPosition + item.step;
                if (item.steps <= 0)
                {
                    moveDic.Remove(obj);
                    if (item.done != null)
                    {
                        item.done(obj);
                    }
                }
            }
        }

        private void runDanchu()
        {
            foreach (KeyValuePair<GameObject, DanchuItem> pair in new List<KeyValuePair<GameObject, DanchuItem>>(danchuDic))
            {
                DanchuItem item = pair.Value;
                if (item.delay > 0)
                {
                    item.delay -= Time.unscaledDeltaTime;
                    continue;
                }
                item.widget.alpha = Math.Max(item.widget.alpha - item.step, item.alpha);
                if (item.widget.alpha <= item.alpha)
                {
                    danchuDic.Remove(pair.Key);
                    if (item.done != null)
                    {
                        item.done(pair.Key);
                    }
                }
            }
        }
    }
}
