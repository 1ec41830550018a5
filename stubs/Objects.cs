// Stand-in for UnityEngine's object model: Object, GameObject, Component, Transform, RectTransform,
// MonoBehaviour and the coroutine yields. No engine is here, so these keep the objects, their
// hierarchy and their active state themselves; Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps Unity's object model in memory: each GameObject has its Transform first in its
    /// component list and is listed in Engine.objects. Destroy acts at once here, taking the
    /// component or the whole subtree out of the lists in the same call, whereas Unity destroys
    /// objects only at the end of the frame.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object tests false and equal to null, as in the engine.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        internal Object Copy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);

        public static void Destroy(Object obj)
        {
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var go = (GameObject)obj;
            go.transform.parent?.children.Remove(go.transform);
            foreach (var g in Engine.Tree(go))
            {
                g.destroyed = true;
                g.components.ForEach(x => x.destroyed = true);
                Engine.objects.Remove(g);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Add(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (var type in components)
            {
                if (type != typeof(RectTransform)) AddComponent(type);
            }
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (activeInHierarchy != was) Engine.Activated(this, !was);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        internal void Add(Component c)
        {
            c.gameObject = this;
            // The name is copied when the component is added, so renaming the GameObject later
            // leaves it behind, unlike Unity, where a component's name is always its GameObject's.
            c.name = name;
            components.Add(c);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // Positions and scales only: nothing in the game rotates.
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 lossyScale => parentT ? Vector3.Scale(parentT.lossyScale, localScale) : localScale;

        public Vector3 position
        {
            get => parentT ? parentT.position + Vector3.Scale(parentT.lossyScale, localPosition) : localPosition;
            set => localPosition = parentT ? Divide(value - parentT.position, parentT.lossyScale) : value;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                localScale = p ? Divide(scale, p.lossyScale) : scale;
            }
            if (gameObject.activeInHierarchy != was) Engine.Activated(gameObject, !was);
        }

        public void SetAsLastSibling()
        {
            // A root object keeps its place here, unlike Unity, which moves it to the end of the
            // scene's root order.
            if (!parentT) return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
    }

    public class RectTransform : Transform { }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(string methodName) =>
            Engine.StartCoroutine(this, methodName, (IEnumerator)Engine.Call(this, methodName));

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, null, routine);

        public void StopCoroutine(string methodName) =>
            Engine.coroutines.ForEach(c => c.done |= c.owner == this && c.name == methodName);

        public void StopAllCoroutines() => Engine.coroutines.ForEach(c => c.done |= c.owner == this);

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add((this, methodName, Time.time + time));
    }
}
