// Stand-in for the Unity engine's Instantiate: a deep copy of the hierarchy with its serialized field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly object Skip = new object();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                var copy = original.CloneObject();
                copy.id = Object.NewId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            return Engine.Deferred(() =>
            {
                var map = new Dictionary<Object, Object>();
                var root = CreateCopies(go, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c)
                        CopyComponent(c, (Component)pair.Value, map);
                root.name = go.name + "(Clone)";
                var t = root.transform;
                if (worldSpace && position == null)
                {
                    t.position = go.transform.position;
                    t.rotation = go.transform.rotation;
                }
                if (parent != null)
                    t.SetParent(parent, worldSpace && position == null);
                if (position != null)
                {
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                return map[original];
            });
        }

        static GameObject CreateCopies(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.activeFlag = src.activeFlag;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                    ((Behaviour)copy).enabledFlag = b.enabledFlag;
                dst.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CreateCopies(child.gameObject, map);
                cc.transform.parentT = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            CopyFields(src, dst, map, false);
            if (dst is MonoBehaviour)
                dst.go.Refresh(false);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool all)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
                    break;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!all && !Serialized(f))
                        continue;
                    var v = CopyValue(f.GetValue(src), map);
                    if (v != Skip)
                        f.SetValue(dst, v);
                }
            }
        }

        // Unity serializes public and [SerializeField] fields; the engine's own components keep all their state.
        static bool Serialized(FieldInfo f)
        {
            if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                return false;
            if (f.DeclaringType.Assembly == engine)
                return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                // A null stays null in the copy. Unity's serializer instead gives a field of a
                // [Serializable] class type a new empty instance.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var m) ? m : o;
                case string _:
                    return v;
                case UnityEventBase e:
                    return e.CloneFor(map);
                case Delegate _:
                    return Skip;
                // Arrays of arrays are copied too, as are lists of arrays and lists of lists
                // through the list branch below. Unity does not serialize these, so in a Unity
                // clone such fields keep the values the constructor gives them.
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        var x = CopyValue(a.GetValue(i), map);
                        arr.SetValue(x == Skip ? null : x, i);
                    }
                    return arr;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || (type.IsValueType && type.Assembly == engine))
                return v;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v)
                {
                    var x = CopyValue(item, map);
                    list.Add(x == Skip ? null : x);
                }
                return list;
            }
            // Unity serializes its own types and the project's [Serializable] ones, not the framework's.
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && !(type.Namespace ?? "").StartsWith("System"))
            {
                var copy = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(v, copy, map, type.Assembly == engine);
                return copy;
            }
            return Skip;
        }
    }
}
