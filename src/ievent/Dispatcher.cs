using System;
using System.Collections.Generic;

namespace Assets.scripts.ievent
{
    /// <summary>
    /// Global event bus. Listeners are called at once, in the order they were added, on a copy of
    /// the list, so a listener may add or remove listeners while it runs.
    /// </summary>
    public class Dispatcher
    {
        private static Dispatcher instance;
        private readonly Dictionary<string, List<Action<GEvent>>> listeners = new Dictionary<string, List<Action<GEvent>>>();

        public static Dispatcher getInstance()
        {
            if (instance == null)
            {
                instance = new Dispatcher();
            }
            return instance;
        }

        public void addEventListener(string type, Action<GEvent> listener)
        {
            if (!listeners.ContainsKey(type))
            {
                listeners[type] = new List<Action<GEvent>>();
            }
            listeners[type].Add(listener);
        }

        /// <summary>
        /// Removes by delegate equality, so a new delegate for the same method and target removes
        /// the one that was added.
        /// </summary>
        public void removeEventListener(string type, Action<GEvent> listener)
        {
            if (listeners.ContainsKey(type))
            {
                listeners[type].Remove(listener);
            }
        }

        public void dispatchEvent(string type, object data = null)
        {
            if (!listeners.ContainsKey(type))
            {
                return;
            }
            GEvent evt = new GEvent(data);
            foreach (Action<GEvent> listener in listeners[type].ToArray())
            {
                listener(evt);
            }
        }
    }
}
