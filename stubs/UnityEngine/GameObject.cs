// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: components, active
// state with Awake/OnEnable/OnDisable sent as Unity does, GetComponent(s) (InChildren/InParent),
// SendMessage, coroutines and Invoke (run by Host).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        bool m_activeSelf = true;
        Transform m_transform;

        public GameObject() : this("New Game Object") { }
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
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string t) => tag == t;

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
                if (active && !b.m_awake) { b.m_awake = true; if (b is MonoBehaviour) Host.Send(b, "Awake"); }
                b.UpdateEnabled();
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
            if (c is Behaviour b && activeInHierarchy)
            {
                b.m_awake = true;
                if (b is MonoBehaviour) Host.Send(b, "Awake");
                b.UpdateEnabled();
            }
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
        public Component GetComponent(Type type) { foreach (Component c in m_components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in m_components) if (c is T t) l.Add(t); return l.ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var tree = new List<GameObject>();
            CollectTree(tree, includeInactive);
            var l = new List<T>();
            foreach (GameObject g in tree) l.AddRange(g.GetComponents<T>());
            return l.ToArray();
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInParent<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (Transform t = m_transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) l.AddRange(t.gameObject.GetComponents<T>());
            return l.ToArray();
        }

        // ---- messages ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        /// <summary>Calls the method of that name (any access) on every MonoBehaviour here, disabled ones too.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour && !c.m_destroyed) received |= Host.Send(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- destruction (called by Object.DestroyNow) ----
        internal void DestroyTree()
        {
            var tree = new List<GameObject>();
            CollectTree(tree, true);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_components.ToArray())
                    if (c is Behaviour b && b.m_enableSent) { b.m_enableSent = false; if (b is MonoBehaviour) Host.Send(b, "OnDisable"); }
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
            if (c is Behaviour b)
            {
                if (b.m_enableSent) { b.m_enableSent = false; if (b is MonoBehaviour) Host.Send(b, "OnDisable"); }
                if (b is MonoBehaviour && b.m_awake) Host.Send(b, "OnDestroy");
            }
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
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
        public bool CompareTag(string t) => m_gameObject.tag == t;

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_gameObject.GetComponentInParent<T>(includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => m_gameObject.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) => m_gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true, m_awake, m_enableSent;

        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled != value) { m_enabled = value; UpdateEnabled(); } }
        }
        public bool isActiveAndEnabled => m_enableSent;

        /// <summary>Sends OnEnable or OnDisable when the enabled-and-active state has changed.</summary>
        internal void UpdateEnabled()
        {
            bool on = m_enabled && m_awake && !m_destroyed && m_gameObject.activeInHierarchy;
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
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Host.s_coroutines) if (c.m_owner == this && c.m_root == routine) c.m_done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Host.s_coroutines) if (c.m_owner == this) c.m_done = true;
        }

        public void Invoke(string methodName, float time) => Host.s_invokes.Add(new Host.Invocation(this, methodName, Time.time + time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.s_invokes.Add(new Host.Invocation(this, methodName, Time.time + time, repeatRate));
        public void CancelInvoke() => Host.s_invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Host.s_invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking() => Host.s_invokes.Exists(i => i.owner == this);
        public bool IsInvoking(string methodName) => Host.s_invokes.Exists(i => i.owner == this && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
