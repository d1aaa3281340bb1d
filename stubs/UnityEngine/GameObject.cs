// Stand-in for the Unity engine's GameObject, Component and Behaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeFlag = true;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] internal string sceneName;
        [NonSerialized] Transform transformRef;

        /// <summary>
        /// Any int is accepted here, unlike Unity, which reports an error for a layer outside 0 to
        /// 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string can be set as the tag in this stub, unlike Unity, which throws for a tag that
        /// is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Register(this);
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (var t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform))
                    AddComponent(t);
        }

        public Transform transform => transformRef;
        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (transformRef.parentT is null || transformRef.parentT.gameObject.activeInHierarchy);

        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t)
            {
                components.Insert(0, t);
                transformRef = t;
            }
            else
            {
                components.Add(c);
            }
            Engine.RegisterComponent(c);
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
                return;
            activeFlag = value;
            Refresh(true);
        }

        // Sends Awake/OnEnable/OnDisable as the active state of this object (and its subtree) now asks.
        internal void Refresh(bool deep)
        {
            if (isAsset || destroyed)
                return;
            bool active = activeInHierarchy;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    mb.Refresh(active);
            if (deep)
                foreach (var child in transformRef.children.ToArray())
                    child.gameObject.Refresh(true);
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
                return transformRef;
            if (type == typeof(RectTransform))
                return transformRef is RectTransform rt ? rt : transformRef.ReplaceWithRect();
            // This stub checks only RequireComponent, not DisallowMultipleComponent, so a second
            // copy of such a component is always added, unlike Unity, which refuses it and returns
            // null.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in req.Types)
                    if (GetComponent(t) == null)
                        AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && !isAsset && !destroyed)
                mb.Refresh(activeInHierarchy);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                yield break;
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    yield return c;
            foreach (var child in transformRef.children.ToArray())
                foreach (var c in child.gameObject.InChildren(type, includeInactive))
                    yield return c;
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => InParent(typeof(T), includeInactive).Cast<T>().ToArray();

        IEnumerable<Component> InParent(Type type, bool includeInactive)
        {
            for (var t = transformRef; t != null; t = t.parentT)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.components)
                        if (type.IsInstanceOfType(c) && !c.destroyed)
                            yield return c;
        }

        /// <summary>
        /// This stub only compares strings, so an undefined tag just gives false, unlike Unity,
        /// which reports an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name) => Engine.Find(name, false);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) =>
            Engine.sceneObjects.FirstOrDefault(g => !g.destroyed && g.tag == tag && g.activeInHierarchy);

        public override string ToString() => name + " (UnityEngine.GameObject)";
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;

        public override string name
        {
            get { return go is null ? base.name : go.name; }
            set { if (go is null) base.name = value; else go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public bool CompareTag(string tag) => go.CompareTag(tag);

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && go != null && !go.isAsset && !destroyed)
                    mb.Refresh(go.activeInHierarchy);
            }
        }

        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }
}
