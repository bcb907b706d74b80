// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Behaviour and MonoBehaviour. Destroyed objects compare equal to null; life-cycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;
        private readonly int instanceId = ++nextId;
        private string objName = "";
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }
        /// <summary>
        /// Prints the short type name, while Unity's Object.ToString gives the full name with its
        /// namespace, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => instanceId;

        private static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static GameObject Instantiate(GameObject original) => Cloner.Clone(original, null);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, (position, rotation));

        /// <summary>Removes the object (a GameObject with its children, or one component) at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj != null) FrameLoop.pendingDestroy.Add(obj); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in FrameLoop.all)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool dying;
        private readonly Transform tr;

        public GameObject(string name)
        {
            this.name = name;
            // Every object here gets a RectTransform, while Unity's GameObject constructor adds a
            // plain Transform.
            tr = new RectTransform();
            tr.go = this;
            components.Add(tr);
            FrameLoop.all.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && !dying && (tr.parentT == null || tr.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            FrameLoop.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            Cloner.FillSerialized(c);
            if (c is Behaviour b) FrameLoop.Refresh(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>This object's components first (active or not), then active children's, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            // The object's own component is returned even when the object is inactive, while
            // Unity's overload without includeInactive returns a component only from an active
            // GameObject.
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in tr.children)
                if (child.go.activeInHierarchy)
                {
                    T found = child.go.GetComponentInChildren<T>();
                    if (found != null) return found;
                }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, live;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; FrameLoop.Refresh(this); }
        }

        public bool isActiveAndEnabled => live;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield at once; null (with an error) on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => FrameLoop.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => FrameLoop.StopCoroutines(co => co == routine);
        public void StopAllCoroutines() => FrameLoop.StopCoroutines(co => co.owner == this);
    }
}
