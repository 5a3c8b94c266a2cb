// Stand-in for Unity's Component, Behaviour, MonoBehaviour and ScriptableObject, written for this project (plays Unity's part on .NET).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public virtual bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour mb && gameObject != null && !EngineHost.Deferred(gameObject))
                {
                    if (value) mb.Wake();
                    else mb.Sleep(false);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        // Brings this script in line with an active object: Awake once, then OnEnable/OnDisable as enabled says.
        internal void Wake()
        {
            if (destroyed || !gameObject.activeInHierarchy) return;
            if (!awoken)
            {
                awoken = true;
                EngineHost.Call(this, "Awake");
            }
            if (on && !live && !destroyed && gameObject.activeInHierarchy)
            {
                live = true;
                EngineHost.Call(this, "OnEnable");
            }
            else if (!on) Sleep(false);
        }

        internal void Sleep(bool stopCoroutines)
        {
            if (live)
            {
                live = false;
                EngineHost.Call(this, "OnDisable");
            }
            if (stopCoroutines) EngineHost.coroutines.ForEach(c => { if (c.owner == this) c.done = true; });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            EngineHost.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void Invoke(string methodName, float time) => EngineHost.invokes.Add((this, methodName, EngineHost.time + time));
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the object, while Unity's CreateInstance also runs the
        /// ScriptableObject's Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
