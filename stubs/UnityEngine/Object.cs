// Stand-in for Unity: objects, components and the messages Unity sends them by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        /// <summary>
        /// Destroys at once and only a GameObject, unlike Unity, which destroys at the end of the
        /// frame and also accepts components.
        /// </summary>
        public static void Destroy(Object obj) { ((GameObject)obj).Kill(); }
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).keep = true; }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.Prepend<Object>(o)).OfType<T>().ToArray();
        }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null || a.destroyed) return (object)b == null || b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // Awake runs here even on an inactive object, unlike Unity, which delays it until the
            // object is first active.
            component.Message("Awake");
            if (activeInHierarchy) component.Message("OnEnable");
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component component in components.ToArray()) received |= component.Message(methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Broadcast(value ? "OnEnable" : "OnDisable");
        }

        void Broadcast(string message)
        {
            foreach (Component component in components.ToArray()) component.Message(message);
            foreach (Transform child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.Broadcast(message);
        }

        internal void Kill()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
            foreach (Component component in components)
            {
                if (activeInHierarchy) component.Message("OnDisable");
                component.Message("OnDestroy");
                component.destroyed = true;
            }
            destroyed = true;
            transform.parent = null;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        // Unity finds its messages by name, whatever their access.
        internal bool Message(string method, object arg = null)
        {
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (MethodInfo info in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (info.Name == method && info.GetParameters().Length == (arg == null ? 0 : 1))
                    {
                        try { info.Invoke(this, arg == null ? null : new[] { arg }); }
                        catch (Exception e) { Debug.LogError(e.InnerException ?? e); }
                        return true;
                    }
            return false;
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step()) Engine.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
            }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Matches only a direct child's exact name, unlike Unity, which also takes paths such as
        /// "windows/Glod".
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        int frame;
        float wake;

        internal bool Due { get { return Time.frameCount > frame && Time.time >= wake; } }

        // Runs to the next yield: null or 0 waits a frame, WaitForSeconds that much game time.
        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            frame = Time.frameCount;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            wake = Time.time + (wait == null ? 0 : wait.seconds);
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
