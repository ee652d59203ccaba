// Stand-in for the Unity engine: Object, GameObject, Component, Transform and MonoBehaviour, with
// Unity's lifetime rules (Awake, Start, Destroy at the end of the frame, "== null" once destroyed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // Copies the prefab's hierarchy; fields that point inside it are pointed at the copy.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.Clone(null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            foreach (Component c in map.Values.OfType<Component>()) c.Relink(map);
            Engine.Wake(copy);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null)) Engine.destroys.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).keep = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.Wake(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // Serialized UnityEvent fields are never null, as Unity's serializer makes them.
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            foreach (FieldInfo f in Engine.Fields(typeof(T)))
                if (f.FieldType == typeof(UnityEvent) && f.GetValue(c) == null) f.SetValue(c, new UnityEvent());
            components.Add(c);
            return c;
        }

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components) copy.components.Add((Component)(map[c] = c.Copy(copy)));
            foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awoken, started;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component Copy(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.awoken = c.started = false;
            return c;
        }

        internal void Relink(Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Engine.Fields(GetType()))
            {
                object value = f.GetValue(this);
                if (value is UnityEvent) f.SetValue(this, new UnityEvent());
                else if (value is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(this, copy);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs to the first yield at once; the rest goes on in the frames that follow.
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            StartCoroutine(Repeat(method, time, repeatRate));
        }

        IEnumerator Repeat(MethodInfo method, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                method.Invoke(this, null);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class ScriptableObject : Object { }
}
