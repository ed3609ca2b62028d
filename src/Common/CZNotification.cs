using System;
using System.Collections.Generic;

namespace WelleTia
{
    /// <summary>
    /// Named notifications between the window and the pages. Post runs every observer of the name
    /// on the caller's thread. An observer that is added again (pages add theirs on every load) is
    /// kept once.
    /// </summary>
    public static class CZNotification
    {
        private static readonly Dictionary<string, List<Action<dynamic>>> observers = new Dictionary<string, List<Action<dynamic>>>();

        public static void Add(string name, Action<dynamic> action)
        {
            lock (observers)
            {
                if (!observers.TryGetValue(name, out List<Action<dynamic>> list))
                {
                    list = new List<Action<dynamic>>();
                    observers[name] = list;
                }
                if (!list.Contains(action))
                {
                    list.Add(action);
                }
            }
        }

        public static void Post(string name, object value)
        {
            Action<dynamic>[] actions;
            lock (observers)
            {
                if (!observers.TryGetValue(name, out List<Action<dynamic>> list))
                {
                    return;
                }
                actions = list.ToArray();
            }
            foreach (Action<dynamic> action in actions)
            {
                action(value);
            }
        }
    }
}
