// Stand-in for UnityEngine.Object: name, instance id, `==` that treats destroyed objects as null,
// Instantiate (cloning a whole hierarchy and remapping references inside it), Destroy at the end of
// the frame, DontDestroyOnLoad, FindObject(s)OfType; and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        readonly int m_instanceId = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name { get => m_name; set => m_name = value; }
        public int GetInstanceID() => m_instanceId;

        static bool IsNull(Object o) => (object)o == null || o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && m_destroyed;
        public override int GetHashCode() => m_instanceId;
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (T)Create(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component src, Component dst)>();
            GameObject root = CloneTree(srcGo, null, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (var (src, dst) in pairs)
                CopyFields(src, dst, map);
            Transform st = srcGo.transform;
            root.transform.SetLocalRaw(st.position, st.rotation, st.lossyScale); // a root at the original's world pose
            root.SetActive(srcGo.activeSelf); // root was built inactive: this sends Awake/OnEnable
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, parent == null ? false : src.activeSelf, src.transform.GetType());
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            Transform st = src.transform, dt = go.transform;
            dt.SetLocalRaw(st.localPosition, st.localRotation, st.localScale);
            if (parent != null) dt.SetParentRaw(parent, false);
            map[st] = dt;
            pairs.Add((st, dt));
            foreach (Component c in src.m_components)
            {
                if (c is Transform) continue;
                Component n = go.AddComponentRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
                map[c] = n;
                pairs.Add((c, n));
            }
            for (int i = 0; i < st.childCount; i++)
                CloneTree(st.GetChild(i).gameObject, dt, map, pairs);
            return go;
        }

        internal static object Create(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static readonly Type[] s_engineBases = { typeof(object), typeof(ValueType), typeof(Object), typeof(Component),
            typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject) };
        internal const BindingFlags k_declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The type and its base classes down to the engine's own base classes, most derived first:
        /// where the game's fields and messages are declared (read with k_declared).</summary>
        internal static IEnumerable<Type> OwnTypes(Type type)
        {
            for (Type t = type; t != null && Array.IndexOf(s_engineBases, t) < 0; t = t.BaseType) yield return t;
        }

        /// <summary>Copies the fields declared below the engine's own base classes (Unity's serialized state,
        /// private fields too). Fields of types Unity does not serialize keep the new object's own value.</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (Type t in OwnTypes(src.GetType()))
                foreach (FieldInfo f in t.GetFields(k_declared))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && TryCloneValue(f.GetValue(src), map, out object v))
                        f.SetValue(dst, v);
        }

        static bool TryCloneValue(object v, Dictionary<object, object> map, out object result)
        {
            result = v;
            if (v == null) return true;
            if (v is Object u) { if (map.TryGetValue(u, out object m)) result = m; return true; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return true;
            if (t.IsValueType)
            {
                result = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, result, map);
                return true;
            }
            // Repeated references to one array, list, UnityEvent or plain serializable object map
            // to a single shared clone here. Unity's serializer, without [SerializeReference],
            // copies such values inline, so each field of the clone gets its own copy.
            if (map.TryGetValue(v, out result)) return true;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = result = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(TryCloneValue(a.GetValue(i), map, out object e) ? e : a.GetValue(i), i);
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = result = nl;
                foreach (object o in (IList)v) nl.Add(TryCloneValue(o, map, out object e) ? e : o);
                return true;
            }
            if (v is UnityEvent ev)
            {
                var ne = (UnityEvent)Create(t);
                map[v] = result = ne;
                ne.m_persistentCalls = ev.m_persistentCalls;
                // Listeners added at run time are carried over here and retargeted to the cloned
                // object. Unity does not serialize them, so its clone keeps only the persistent
                // calls.
                foreach (UnityAction d in ev.m_listeners)
                    ne.m_listeners.Add(d.Target is Object o && map.TryGetValue(o, out object to) && !d.Method.IsStatic
                        ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), to, d.Method) : d);
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute)) && !(t.Namespace ?? "").StartsWith("System"))
            {
                result = Create(t);
                map[v] = result;
                CopyFields(v, result, map);
                return true;
            }
            result = null;
            return false;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            Host.s_destroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) c.gameObject.DestroyComponent(c);
            else { Host.Send(obj, "OnDestroy", null); obj.m_destroyed = true; }
        }

        /// <summary>No scene is ever unloaded here, so every object already lasts.</summary>
        public static void DontDestroyOnLoad(Object target) { }

        // ---- Find ----
        /// <summary>Components of type T on active GameObjects, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            // Only components on GameObjects are collected. A ScriptableObject or other
            // non-component type therefore gives an empty array here, while Unity also returns
            // loaded objects of those types.
            foreach (GameObject go in Host.s_gameObjects.ToArray())
                if (!go.m_destroyed && go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }
        public static T FindObjectOfType<T>() where T : Object { T[] all = FindObjectsOfType<T>(); return all.Length > 0 ? all[0] : null; }
    }

    /// <summary>Stand-in for ScriptableObject: a plain object.</summary>
    public class ScriptableObject : Object { }
}
