// Stand-in for the Unity engine API (UnityEngine): Object, GameObject, Component, Transform, RectTransform,
// Behaviour and MonoBehaviour. Prefabs are blank, so Transform.Find creates missing children along the
// path and GetComponent<T> of an engine type adds it when missing (any other type gives null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool m_destroyed;      // gone: compares equal to null
        internal bool m_pendingDestroy; // Destroy called during a frame: gone at the frame's end

        public virtual string name { get => m_name; set => m_name = value ?? ""; }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other == null ? IsNull(this) : other is Object o && this == o;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Destroyed at the end of the current frame, or at once when no frame is running.
        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.m_pendingDestroy) return;
            if (EngineHost.InFrame) { obj.m_pendingDestroy = true; EngineHost.s_pendingDestroy.Add(obj); }
            else obj.DestroyNow();
        }
        internal virtual void DestroyNow() { m_destroyed = true; }

        // Keeps the root GameObject of target across SceneManager.LoadScene.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go)) go.transform.root.gameObject.m_keep = true;
        }

        public static Object Instantiate(Object original) => Clone(original, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return go.CloneInto(parent);
            if (original is Component c)
            {
                GameObject copy = c.gameObject.CloneInto(parent);
                return copy.m_components[c.gameObject.m_components.IndexOf(c)];
            }
            var o = (Object)original.MemberwiseClone();
            o.m_pendingDestroy = false;
            return o;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true, m_keep, m_asset;
        readonly RectTransform m_transform;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        // detached: not placed among the scene roots (assets, or objects about to get a parent)
        internal GameObject(string name, bool detached)
        {
            this.name = name;
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineHost.s_all.Add(this);
            if (!detached) EngineHost.s_roots.Add(this);
        }

        public Transform transform => m_transform;
        public string tag { get => m_tag; set => m_tag = value ?? "Untagged"; }
        public bool activeSelf => m_activeSelf;
        internal bool IsAsset => m_transform.root.gameObject.m_asset;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf || t.m_gameObject.m_destroyed) return false;
                return !IsAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            // No OnEnable or OnDisable runs here, unlike Unity. The only effect is that coroutines
            // stop when the object leaves the active hierarchy.
            m_activeSelf = value;
            if (was && !activeInHierarchy) StopCoroutinesInTree(); // as Unity: deactivation stops coroutines
        }

        internal void StopCoroutinesInTree()
        {
            foreach (var c in m_components) if (c is MonoBehaviour mb) EngineHost.StopCoroutines(mb);
            foreach (var child in m_transform.m_children) child.m_gameObject.StopCoroutinesInTree();
        }

        internal Component FindComponent(Type type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            if (c == null && EngineHost.AddsWhenMissing(type)) c = AddComponent(type);
            return c;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_components) if (!c.m_destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_transform;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a concrete Component type");
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb) EngineHost.s_behaviours.Add(mb);
            return c;
        }

        // Finds an active scene object by tag, as Unity (inactive objects and assets are skipped).
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, while Unity throws for it.
            foreach (var go in EngineHost.s_all)
                if (!go.m_destroyed && go.m_tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        // As the activity's UnitySendMessage: calls the method of that name on each MonoBehaviour.
        public void SendMessage(string methodName, object value)
        {
            // Nothing is logged when no MonoBehaviour has a method of that name. Unity's
            // SendMessage requires a receiver by default and logs an error in that case.
            foreach (var c in m_components.ToArray())
            {
                if (c.m_destroyed || !(c is MonoBehaviour)) continue;
                foreach (var m in EngineHost.MethodsNamed(c.GetType(), methodName))
                {
                    var ps = m.GetParameters();
                    object[] args = ps.Length == 0 ? null : ps.Length == 1 ? new[] { value } : null;
                    if (ps.Length > 1) continue;
                    try { m.Invoke(c, args); }
                    catch (TargetInvocationException e) { EngineHost.ReportException(e.InnerException ?? e); }
                    break;
                }
            }
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            foreach (var child in m_transform.m_children.ToArray()) child.m_gameObject.DestroyNow();
            foreach (var c in m_components)
            {
                if (c is MonoBehaviour mb) EngineHost.StopCoroutines(mb);
                c.m_destroyed = true;
            }
            m_transform.Detach();
            EngineHost.s_roots.Remove(this);
            EngineHost.s_all.Remove(this);
            m_destroyed = true;
        }

        // Instantiate: same name, active flags, tag, children (recursively) and component types.
        internal GameObject CloneInto(Transform parent)
        {
            // The copy keeps the original name, while Unity appends "(Clone)" to the root of an
            // instantiated object.
            GameObject copy = CloneTree();
            if (parent != null) copy.m_transform.AttachTo(parent);
            else EngineHost.s_roots.Add(copy);
            return copy;
        }

        GameObject CloneTree()
        {
            var copy = new GameObject(name, true) { m_activeSelf = m_activeSelf, m_tag = m_tag };
            copy.m_transform.localPosition = m_transform.localPosition;
            copy.m_transform.localRotation = m_transform.localRotation;
            copy.m_transform.localScale = m_transform.localScale;
            foreach (var child in m_transform.m_children)
                child.m_gameObject.CloneTree().m_transform.AttachTo(copy.m_transform);
            foreach (var c in m_components)
                if (!(c is Transform) && !c.m_destroyed) copy.AddComponent(c.GetType());
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;
        public override string name { get => m_gameObject?.name; set => m_gameObject.name = value; }
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);

        internal override void DestroyNow()
        {
            if (m_destroyed || this is Transform) return;
            if (this is MonoBehaviour mb) EngineHost.StopCoroutines(mb);
            m_gameObject?.m_components.Remove(this);
            m_destroyed = true;
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Transform() { }

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => m_parent;
        public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];

        // Blank-prefab rule: missing children along the path are created (active) and the last is returned.
        public Transform Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return this;
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.ChildNamed(part);
                if (next == null)
                {
                    next = new GameObject(part, true).transform;
                    next.AttachTo(t);
                }
                t = next;
            }
            return t;
        }

        Transform ChildNamed(string n)
        {
            foreach (var c in m_children) if (c.m_gameObject.name == n) return c;
            return null;
        }

        internal void AttachTo(Transform p) { m_parent = p; p.m_children.Add(this); }
        internal void Detach() { m_parent?.m_children.Remove(this); m_parent = null; }

        List<Transform> SiblingList(out List<GameObject> roots)
        {
            roots = m_parent == null ? EngineHost.s_roots : null;
            return m_parent?.m_children;
        }
        void SetSiblingIndex(int index)
        {
            var sib = SiblingList(out var roots);
            if (sib != null) { sib.Remove(this); sib.Insert(Math.Clamp(index, 0, sib.Count), this); }
            else if (roots.Remove(m_gameObject)) roots.Insert(Math.Clamp(index, 0, roots.Count), m_gameObject);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }

    public class RectTransform : Transform
    {
        internal RectTransform() { }
        public Vector2 anchoredPosition { get; set; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
        public void StopAllCoroutines() => EngineHost.StopCoroutines(this);
        public static void print(object message) => Debug.Log(message);
    }
}
