// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: components, active
// state with Awake/OnEnable/OnDisable sent as Unity does, GetComponent(s) (InChildren/InParent),
// the engine's messages, coroutines and Invoke (run by Host).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components and active flag, and sends Awake, OnEnable and OnDisable by
    /// comparing activeInHierarchy across the whole subtree before and after a change. Destroying
    /// walks the same subtree to send OnDisable, then OnDestroy, before marking everything dead.
    /// Host drives Start, the update messages, coroutines and Invokes.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        bool m_activeSelf = true;
        Transform m_transform;

        public GameObject(string name) : this(name, true, typeof(Transform)) { }
        internal GameObject(string name, bool active, Type transformType)
        {
            this.name = name;
            m_activeSelf = active;
            m_transform = (Transform)Create(transformType);
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Host.s_gameObjects.Add(this);
        }

        public Transform transform => m_transform;
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag is set that is not defined in
        /// the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_activeSelf != value) ChangeActivity(() => m_activeSelf = value);
        }

        /// <summary>Applies a change that may switch this subtree on or off, then sends Awake (first time),
        /// OnEnable or OnDisable to the behaviours whose activeInHierarchy changed, parents first.</summary>
        internal void ChangeActivity(Action change)
        {
            var tree = new List<GameObject>();
            CollectTree(tree, true);
            bool[] was = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < tree.Count; i++)
                if (!tree[i].m_destroyed && tree[i].activeInHierarchy != was[i]) tree[i].SendActivity(!was[i]);
        }

        void SendActivity(bool active)
        {
            foreach (Component c in m_components.ToArray())
            {
                if (active && !activeInHierarchy) return; // a message switched it off again
                if (!(c is Behaviour b) || b.m_destroyed) continue;
                if (active) b.Awaken();
                else b.UpdateEnabled();
                if (!active && b is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }

        internal void CollectTree(List<GameObject> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.Add(this);
            foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.CollectTree(list, includeInactive);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
            Component c = AddComponentRaw(type);
            if (c is Behaviour b && activeInHierarchy) b.Awaken();
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            var c = (Component)Create(type);
            c.m_gameObject = this;
            m_components.Add(c);
            return c;
        }

        // A RectTransform added to a GameObject takes the place of its Transform, as in Unity.
        Transform ReplaceTransform(Type type)
        {
            if (type.IsInstanceOfType(m_transform)) return m_transform;
            Transform old = m_transform, t = (Transform)Create(type);
            t.m_gameObject = this;
            t.TakeOver(old);
            m_components[m_components.IndexOf(old)] = t;
            old.m_destroyed = true;
            return m_transform = t;
        }

        public T GetComponent<T>() { foreach (Component c in m_components) if (c is T t) return t; return default; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in m_components) if (c is T t) l.Add(t); return l.ToArray(); }

        public T GetComponentInChildren<T>() { T[] all = GetComponentsInChildren<T>(); return all.Length > 0 ? all[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var tree = new List<GameObject>();
            CollectTree(tree, includeInactive);
            var l = new List<T>();
            foreach (GameObject g in tree) l.AddRange(g.GetComponents<T>());
            return l.ToArray();
        }
        /// <summary>The first T on this object or its ancestors, active ones only.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T c) return c;
            return default;
        }

        // ---- messages ----
        /// <summary>The engine's messages to an object (physics, OnAnimatorMove): calls the method of that name
        /// (any access) on every MonoBehaviour here, disabled ones too; none need have it.</summary>
        internal void SendMessage(string methodName, object value)
        {
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour && !c.m_destroyed) Host.Send(c, methodName, value);
        }

        // ---- destruction (called by Object.DestroyNow) ----
        internal void DestroyTree()
        {
            var tree = new List<GameObject>();
            CollectTree(tree, true);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_components.ToArray())
                    if (c is Behaviour b) b.SendEnabled(false);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_components.ToArray())
                    if (c is MonoBehaviour b && b.m_awake) Host.Send(b, "OnDestroy");
            m_transform.parent?.m_children.Remove(m_transform);
            foreach (GameObject g in tree)
            {
                g.m_destroyed = true;
                foreach (Component c in g.m_components) c.m_destroyed = true;
                Host.s_gameObjects.Remove(g);
            }
        }

        internal void DestroyComponent(Component c)
        {
            if (c is Behaviour b) b.SendEnabled(false);
            if (c is MonoBehaviour mb && mb.m_awake) Host.Send(mb, "OnDestroy");
            c.m_destroyed = true;
            m_components.Remove(c);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;
        public override string name { get => m_gameObject?.name; set => m_gameObject.name = value; }
        /// <summary>
        /// Read-only in this stub, while Unity's Component.tag can also be set.
        /// </summary>
        public string tag => m_gameObject.tag;
        public bool CompareTag(string t) => m_gameObject.tag == t;

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true, m_awake, m_enableSent;

        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled != value) { m_enabled = value; UpdateEnabled(); } }
        }

        /// <summary>Awake the first time, then OnEnable if enabled.</summary>
        internal void Awaken()
        {
            if (!m_awake) { m_awake = true; if (this is MonoBehaviour) Host.Send(this, "Awake"); }
            UpdateEnabled();
        }

        internal void UpdateEnabled() => SendEnabled(m_enabled && m_awake && !m_destroyed && m_gameObject.activeInHierarchy);

        /// <summary>Sends OnEnable or OnDisable when the enabled-and-active state changes.</summary>
        internal void SendEnabled(bool on)
        {
            if (on == m_enableSent) return;
            m_enableSent = on;
            if (this is MonoBehaviour) Host.Send(this, on ? "OnEnable" : "OnDisable");
        }
    }

    /// <summary>Messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy and the
    /// physics/animation ones) are found by name at any access level and called by Host.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Host.s_coroutines) if (c.m_owner == this) c.m_done = true;
        }

        public void Invoke(string methodName, float time) => Host.s_invokes.Add(new Host.Invocation(this, methodName, Time.time + time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.s_invokes.Add(new Host.Invocation(this, methodName, Time.time + time, repeatRate));
        public void CancelInvoke() => Host.s_invokes.RemoveAll(i => i.owner == this);

        public static void print(object message) => Debug.Log(message);
    }
}
