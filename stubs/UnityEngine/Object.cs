// Part of the plain stand-in for the Unity engine: Object (null when destroyed), Instantiate, Destroy and DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Fields the engine keeps for itself; Instantiate does not copy them.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NotClonedAttribute : Attribute { }

    public class Object
    {
        static int nextId;

        [NotCloned] internal bool destroyed;
        [NotCloned] internal readonly int instanceId = ++nextId;
        [NotCloned] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        /// <summary>A destroyed object is false, and == null.</summary>
        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => instanceId;

        // ---- Instantiate ----

        public static Object Instantiate(GameObject original) => Clone(original, null);
        public static Object Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Clone(original, (position, rotation));

        /// <summary>
        /// Copies the hierarchy of a GameObject with all the fields
        /// of its components; references to objects inside the copied hierarchy, in fields, arrays,
        /// lists and serializable classes, point at their copies. The copy is "name(Clone)", a root
        /// with the original's activeSelf, and wakes up (Awake, OnEnable) before this returns.
        /// </summary>
        static Object Clone(GameObject original, (Vector3 pos, Quaternion rot)? place)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Engine.BeginDefer();
            try
            {
                GameObject root = CloneObjects(original, map);
                root.name = original.name + "(Clone)";
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component src) CopyFields(src, pair.Value, src.GetType(), map);
                if (place.HasValue)
                {
                    root.transform.position = place.Value.pos;
                    root.transform.rotation = place.Value.rot;
                }
                return root;
            }
            finally { Engine.EndDefer(); }
        }

        static GameObject CloneObjects(GameObject src, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(src.name, src.transform is RectTransform);
            copy.tag = src.tag;
            copy.activeSelfField = src.activeSelf;
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                c.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(cc, null);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children)
                CloneObjects(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NotClonedAttribute)))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        /// <summary>Objects are remapped into the copy; arrays, lists and serializable classes are copied; anything else is shared.</summary>
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string) return v;
            Type type = v.GetType();
            if (type.IsValueType) return v;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Object) return v;
            if (v is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate one in d.GetInvocationList())
                    result = Delegate.Combine(result, one.Target != null && map.TryGetValue(one.Target, out object target)
                        ? Delegate.CreateDelegate(one.GetType(), target, one.Method) : one);
                return result;
            }
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                map[v] = copy;
                if (!type.GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || v is MemberInfo) return v;
            object obj = RuntimeHelpers.GetUninitializedObject(type);
            map[v] = obj;
            CopyFields(v, obj, type, map);
            return obj;
        }

        // ---- Destroy ----

        /// <summary>Destroys at the end of the frame. A GameObject goes with its children and components.</summary>
        public static void Destroy(GameObject obj) => Destroy(obj, 0f);

        /// <summary>Destroys at the end of the frame in which t seconds of scaled time have passed.</summary>
        public static void Destroy(GameObject obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        /// <summary>Keeps the object's root through scene loads.</summary>
        public static void DontDestroyOnLoad(GameObject target)
        {
            target.transform.root.gameObject.dontDestroyOnLoad = true;
        }
    }
}
