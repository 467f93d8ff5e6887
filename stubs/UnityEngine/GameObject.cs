// Part of the plain stand-in for the Unity engine: GameObject, Component, Behaviour and RequireComponent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>AddComponent adds the named components first when they are missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public sealed class GameObject : Object
    {
        [NotCloned] internal readonly List<Component> components = new List<Component>();
        [NotCloned] internal bool activeSelfField = true;
        [NotCloned] internal bool dontDestroyOnLoad;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object", false) { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Transform t = rect ? new RectTransform() : new Transform();
            t.go = this;
            components.Add(t);
            Engine.Register(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];

        public string tag { get => tagValue; set => tagValue = value ?? "Untagged"; }
        public bool CompareTag(string tag) => tagValue == tag;

        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentField)
                    if (!t.go.activeSelfField) return false;
                return !destroyed;
            }
        }

        /// <summary>Objects that become active get Awake (the first time) and OnEnable; those that stop being active get OnDisable.</summary>
        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (activeInHierarchy != was) Engine.ActivationChanged(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>On an active object the new behaviour gets Awake and OnEnable at once. UI components turn the transform into a RectTransform.</summary>
        public Component AddComponent(Type type)
        {
            if (NeedsRect(type) && !(transform is RectTransform)) MakeRect();
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.ComponentAdded(c);
        }

        static bool NeedsRect(Type t) => t == typeof(RectTransform) || t == typeof(Canvas) || t.Namespace == "UnityEngine.UI";

        void MakeRect()
        {
            Transform old = transform;
            RectTransform rt = new RectTransform();
            rt.go = this;
            rt.CopyFrom(old);
            components[0] = rt;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        /// <summary>The first on this object or a child, active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>On this object and its children, depth first, active objects only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(list);
            return list.ToArray();
        }

        void Collect<T>(List<T> list)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in transform.children.ToArray())
                child.go.Collect(list);
        }

        // ---- messages ----

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        /// <summary>Calls the named method (public or private, with the value or with no parameter) on every MonoBehaviour of this active object.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed)
                        received |= Engine.CallMessage(mb, methodName, value == null ? null : new[] { value });
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>The first active GameObject with that name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NotCloned] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name => go != null ? go.name : base.name;

        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    /// <summary>A component that can be enabled and disabled; the engine runs its life cycle.</summary>
    public class Behaviour : Component
    {
        bool enabledField = true;
        [NotCloned] internal bool awoken;
        [NotCloned] internal bool enableCalled;
        [NotCloned] internal bool started;

        /// <summary>Turning it on or off calls OnEnable or OnDisable when the object is active.</summary>
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabledField && go != null && !destroyed && go.activeInHierarchy;

        internal virtual void EngineAwake() { }
        internal virtual void EngineOnEnable() { }
        internal virtual void EngineOnDisable() { }
        internal virtual void EngineOnDestroy() { }
        internal virtual void EngineDeactivated() { }
    }
}
