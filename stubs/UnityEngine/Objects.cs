// A stand-in for the Unity engine written for this project, not Unity's code: objects, components,
// transforms and coroutines, with only the members that the game's scripts, the example and the
// tests call. The frame loop that drives them is in Engine.cs.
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
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        // As in Unity, a destroyed object compares equal to null and is false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = Owner(copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        // Copies the whole tree with its components and their fields; fields that point into the
        // copied tree point at the copies.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = Owner(original);
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            return (T)map[original];
        }

        static GameObject Owner(Object o) => o is GameObject g ? g : ((Component)o).gameObject;

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            Transform from = source.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            ((RectTransform)to).pivot = ((RectTransform)from).pivot;
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                map[c] = copy.AddComponent(c.GetType(), false);
            foreach (Transform child in from.children)
                Copy(child.gameObject, map).transform.SetParent(to, false);
            return copy;
        }

        static readonly Type[] engineCore = { typeof(Object), typeof(Component), typeof(MonoBehaviour) };

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); !engineCore.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (!f.FieldType.IsGenericType || f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object o)
        {
            if (o)
                Engine.pendingDestroys.Add(o);
        }

        public static void DestroyImmediate(Object o) => Engine.DestroyNow(o);

        public static void DontDestroyOnLoad(Object o)
        {
            Transform t = Owner(o).transform;
            while (t.parent != null)
                t = t.parent;
            t.gameObject.keptOnLoad = true;
        }

        // Live components on active scene objects, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.components.Where(c => c is T && !c.destroyed && c.gameObject.live && c.gameObject.activeInHierarchy).Cast<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, keptOnLoad;
        internal bool live => !destroyed && !prefab;
        readonly Transform ownTransform;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            ownTransform = (Transform)AddComponent(typeof(RectTransform), false);
        }

        public GameObject gameObject => this;
        public Transform transform => destroyed ? throw new MissingReferenceException(name + " has been destroyed") : ownTransform;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T), true);

        public Component AddComponent(Type type) => AddComponent(type, true);

        internal Component AddComponent(Type type, bool withRequired)
        {
            if (withRequired)
                foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                    if (GetComponent(r.type) == null)
                        AddComponent(r.type, true);
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        // Active objects only, this one included, depth first.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeSelf)
                return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.ownTransform.children)
                Collect(child.gameObject, found);
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found)
                    return found;
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool stopped, atEndOfFrame;
        internal int resumeFrame;
        internal float resumeTime;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs the coroutine to its first yield at once.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            if (Engine.Advance(c))
                Engine.coroutines.Add(c);
            return c;
        }

        public void StopCoroutine(Coroutine c)
        {
            if (c != null)
                c.stopped = true;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // The world position, rotation and scale, in one walk up the parents.
        internal void World(out Vector3 pos, out Quaternion rot, out Vector3 scale)
        {
            pos = localPosition;
            rot = localRotation;
            scale = localScale;
            if (parentTransform == null)
                return;
            parentTransform.World(out Vector3 p, out Quaternion r, out Vector3 s);
            pos = p + r * Vector3.Scale(s, localPosition);
            rot = r * localRotation;
            scale = Vector3.Scale(s, localScale);
        }

        public Vector3 position
        {
            get { World(out Vector3 p, out _, out _); return p; }
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get { World(out _, out Quaternion r, out _); return r; }
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale { get { World(out _, out _, out Vector3 s); return s; } }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            World(out Vector3 pos, out Quaternion r, out Vector3 s);
            Vector3 q = Quaternion.Inverse(r) * (p - pos);
            return new Vector3(q.x / s.x, q.y / s.y, q.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        // Keeps the world position, rotation and scale unless told otherwise, as Unity does.
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (!worldPositionStays)
                return;
            position = pos;
            rotation = rot;
            Vector3 s = newParent == null ? Vector3.one : newParent.lossyScale;
            localScale = new Vector3(scale.x / s.x, scale.y / s.y, scale.z / s.z);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
                localRotation = localRotation * Quaternion.Euler(eulers);
            else
                rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void LookAt(Vector3 target)
        {
            if (target != position)
                rotation = Quaternion.LookRotation(target - position);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        // Bottom left, top left, top right, bottom right, around the pivot.
        public void GetLocalCorners(Vector3[] corners)
        {
            float x0 = -pivot.x * sizeDelta.x, y0 = -pivot.y * sizeDelta.y;
            corners[0] = new Vector3(x0, y0, 0);
            corners[1] = new Vector3(x0, y0 + sizeDelta.y, 0);
            corners[2] = new Vector3(x0 + sizeDelta.x, y0 + sizeDelta.y, 0);
            corners[3] = new Vector3(x0 + sizeDelta.x, y0, 0);
        }
    }
}
