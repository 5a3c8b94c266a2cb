// Stand-in for Unity's GameObject (hierarchy activity, components, lookups), written for this project (plays Unity's part on .NET).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData scene;
        internal bool asset;
        internal bool activeSelfField = true;

        public GameObject(string name) : this(name, (GameObject)null) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, GameObject sceneOf)
        {
            this.name = name;
            asset = EngineHost.prefabDepth > 0;
            scene = asset ? null : sceneOf != null ? sceneOf.scene : EngineHost.building ?? EngineHost.activeScene;
            components.Add(new Transform { gameObject = this });
            EngineHost.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when assigning a tag its tag
        /// manager does not define.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool CompareTag(string t) => tag == t;

        public bool activeSelf
        {
            get => activeSelfField;
            internal set => activeSelfField = value;
        }

        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Refresh(this);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var c in transform.children.ToArray())
                foreach (var g in c.gameObject.Tree()) yield return g;
        }

        // Brings the scripts of g's hierarchy in line with its activity: Awake/OnEnable or OnDisable.
        internal static void Refresh(GameObject g)
        {
            if (g.destroyed || EngineHost.Deferred(g)) return;
            foreach (var o in g.Tree().ToList())
                foreach (var c in o.components.ToList())
                    if (c is MonoBehaviour mb)
                    {
                        if (o.activeInHierarchy) mb.Wake();
                        else mb.Sleep(true);
                    }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { r.m_Type0, r.m_Type1 })
                    if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform t)
            {
                var old = transform;
                if (old.GetType() == type) return old;
                t.CopyFrom(old);
                components[0] = t;
                old.destroyed = true;
                return t;
            }
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !EngineHost.Deferred(this)) mb.Wake();
            return c;
        }

        internal Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T c) return c;
            return default;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            if (GetComponent<T>() is T c) return c;
            foreach (var ch in transform.children)
                if (ch.gameObject.GetComponentInChildren<T>(includeInactive) is T r) return r;
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        static IEnumerable<GameObject> Live() => EngineHost.objects.Where(g => !g.asset && !g.destroyed && g.activeInHierarchy);

        /// <summary>
        /// Only whole names match here; Unity also accepts a slash-separated hierarchy path.
        /// </summary>
        public static GameObject Find(string name) => Live().FirstOrDefault(g => g.name == name);

        /// <summary>
        /// A tag nobody defined just finds nothing here, while Unity throws for a tag missing from
        /// its tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Live().FirstOrDefault(g => g.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Live().Where(g => g.tag == tag).ToArray();
    }
}
