// Stand-in for Unity's UnityEngine.Object (lifetime, destroy, instantiate), written for this project (plays Unity's part on .NET).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string _name;

        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => o != null;

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o, float t = 0f)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject g && g.asset || o is Component c && c.gameObject.asset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss: " + o.name);
                return;
            }
            EngineHost.pendingDestroys.Add((o, EngineHost.time + t));
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);

        /// <summary>
        /// Only components on scene objects are searched, so a GameObject or ScriptableObject type
        /// never matches here, while Unity's search covers those loaded object types too.
        /// </summary>
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            foreach (var g in EngineHost.objects)
                if (!g.asset && !g.destroyed && (includeInactive || g.activeInHierarchy))
                    foreach (var c in g.components)
                        if (c is T t) return t;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Clone(original, null, position, rotation);

        static T Clone<T>(T original, Transform parent, Vector3? pos, Quaternion? rot) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // A non-scene object is copied shallowly, sharing its reference fields and keeping
                // non-serialized ones, whereas Unity's Instantiate copies through serialization.
                var so = (T)((Object)original).MemberwiseClone();
                so.destroyed = false;
                so.name = original.name + "(Clone)";
                return so;
            }
            var map = new Dictionary<object, object>();
            EngineHost.suspend++;
            GameObject root;
            try
            {
                root = CloneTree(src, map, parent == null ? null : parent.gameObject);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component oc && !(oc is Transform)) CopyFields(oc, pair.Value, map);
                var t = root.transform;
                if (parent != null) t.SetParent(parent, false);
                else
                {
                    t.localPosition = pos ?? src.transform.position;
                    t.localRotation = rot ?? src.transform.rotation;
                }
                root.name = src.name + "(Clone)";
            }
            finally { EngineHost.suspend--; }
            GameObject.Refresh(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject o, Dictionary<object, object> map, GameObject sceneOf)
        {
            var g = new GameObject(o.name, sceneOf);
            g.activeSelf = o.activeSelf;
            g.tag = o.tag;
            g.layer = o.layer;
            map[o] = g;
            var ot = o.transform;
            if (ot is RectTransform) g.AddComponent<RectTransform>();
            var t = g.transform;
            t.localPosition = ot.localPosition;
            t.localRotation = ot.localRotation;
            t.localScale = ot.localScale;
            if (ot is RectTransform ort) ((RectTransform)t).sizeDelta = ort.sizeDelta;
            map[ot] = t;
            foreach (var c in o.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                if (c is Behaviour b) ((Behaviour)n).on = b.on;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform ch in ot)
                CloneTree(ch.gameObject, map, sceneOf).transform.SetParent(t, false);
            return g;
        }

        static readonly Assembly stubs = typeof(Object).Assembly;

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                   && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType)
                        && (t.Assembly == stubs || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested arrays and lists pass here, though Unity serializes neither nested arrays nor
            // lists of lists.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Any struct outside System namespaces counts here even without [Serializable], while
            // Unity serializes a custom struct only when it carries that attribute.
            return !t.IsInterface && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericTypeDefinition
                   && t.Namespace?.StartsWith("System") != true && (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == stubs || t.IsValueType);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
        {
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (depth > 10) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) r.Add(Copy(e, map, depth + 1));
                return r;
            }
            if (!Serializable(v.GetType())) return v;
            object n;
            if (v.GetType().IsValueType) n = v;
            else
            {
                try { n = Activator.CreateInstance(v.GetType(), true); }
                catch (MissingMethodException) { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType()); }
            }
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }
}
