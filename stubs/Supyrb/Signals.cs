// Stand-in for Supyrb Signals, written for this project (plays the Signals library's part on .NET).
using System;
using System.Collections.Generic;

namespace Supyrb
{
    public static class Signals
    {
        static readonly Dictionary<Type, object> all = new Dictionary<Type, object>();

        public static T Get<T>() where T : new()
        {
            if (!all.TryGetValue(typeof(T), out var s))
            {
                all[typeof(T)] = s = new T();
            }
            return (T)s;
        }

        internal static void Clear() => all.Clear();
    }

    public abstract class ASignal<D> where D : Delegate
    {
        readonly List<(D d, bool once)> listeners = new List<(D, bool)>();

        public void AddListener(D listener) => Add(listener, false);

        public void AddOnce(D listener) => Add(listener, true);

        void Add(D d, bool once)
        {
            if (!listeners.Exists(l => l.d.Equals(d)))
            {
                listeners.Add((d, once));
            }
        }

        public void RemoveListener(D listener) => listeners.RemoveAll(l => l.d.Equals(listener));

        public void RemoveAllListeners() => listeners.Clear();

        protected void Fire(Action<D> call)
        {
            foreach (var l in listeners.ToArray())
            {
                if (!listeners.Contains(l))
                {
                    continue;
                }
                if (l.once)
                {
                    listeners.Remove(l);
                }
                call(l.d);
            }
        }
    }

    public class Signal : ASignal<Action>
    {
        public void Dispatch() => Fire(d => d());
    }

    public class Signal<T> : ASignal<Action<T>>
    {
        public void Dispatch(T arg) => Fire(d => d(arg));
    }
}
