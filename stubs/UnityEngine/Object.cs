// Stand-in for the Unity engine's Object base class (fake null, Instantiate, Destroy, Find) and its attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;

        [NonSerialized] internal int id = NewId();
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value ?? ""; }
        }

        internal static int NewId() => ++nextId;

        public int GetInstanceID() => id;

        internal virtual Object CloneObject() => (Object)MemberwiseClone();

        // A destroyed object equals null, as in Unity.
        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other)
        {
            if (other is Object o)
                return this == o;
            return other == null && destroyed;
        }

        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// The allowDestroyingAssets flag is ignored here and nothing is treated as an asset,
        /// whereas Unity refuses to destroy an asset through DestroyImmediate unless this flag is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go))
                go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
            Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Instantiate(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            Cloner.Instantiate(original, parent, true, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Instantiate((Object)original, parent, instantiateInWorldSpace);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Instantiate((Object)original, position, rotation, parent);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.FindObjects(type, false, false).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T), false, false).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Engine.FindObjects(type, false, false).ToArray();
    }

    public enum Space
    {
        World,
        Self
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
            : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }

        internal IEnumerable<Type> Types => new[] { m_Type0, m_Type1, m_Type2 }.Where(t => t != null);
    }

    public sealed class DisallowMultipleComponent : Attribute { }
}
