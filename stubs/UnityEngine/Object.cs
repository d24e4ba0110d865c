// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour
// and Transform. Only the members that the game, its host (example/) and the other stand-ins call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int _lastId;
        [NonSerialized] internal readonly int Id = ++_lastId;
        [NonSerialized] internal bool Destroyed;
        string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.Destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) && Alive(b) ? ReferenceEquals(a, b) : Alive(a) == Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => Id;

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        /// <summary>
        /// Marks the root of the hierarchy as kept even when called on a child, while Unity keeps
        /// only root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => GameObjectOf(target).Root.Kept = true;
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.ActiveObjects().SelectMany(go => go.Components.Prepend<Object>(go)).OfType<T>().ToArray();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = GameObjectOf(original).CloneTree(null, map);
            copy.name += "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)map[original];
        }

        // Copies the serialized state; a reference into the copied hierarchy points at the copy.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Copies every field that is neither readonly nor NonSerialized, private ones
                    // included, while Unity's Instantiate copies only serialized fields, such as
                    // public ones and those marked SerializeField.
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    else if (value is Array array)
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                        value = copy;
                    }
                    else if (value is IList) value = Activator.CreateInstance(f.FieldType, value);
                    f.SetValue(to, value);
                }
        }

        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> Components = new List<Component>();
        [NonSerialized] internal bool Kept, Asset;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform(this);
            Engine.Objects.Add(this);
        }

        internal GameObject Root => transform.Root.gameObject;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag here; Unity also calls OnEnable or OnDisable on the object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Awake waits for the next Engine.Frame in this stub, whereas Unity calls Awake inside
        /// AddComponent when the object is active.
        /// </summary>
        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Components.Add(c);
            if (c is MonoBehaviour m) Engine.Behaviours.Add(m);
            return c;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
        public T GetComponentInParent<T>() => GetComponent<T>() ?? (transform.parent == null ? default : transform.parent.gameObject.GetComponentInParent<T>());
        /// <summary>
        /// Inactive objects are searched too, unlike Unity's default, which skips them.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.Children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.ActiveObjects().Where(go => go.tag == tag).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public void SendMessage(string methodName, params object[] args)
        {
            foreach (MonoBehaviour m in Components.OfType<MonoBehaviour>().ToList())
                Engine.Call(m, methodName, args);
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in Components) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in transform.Children) child.gameObject.CloneTree(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject _gameObject;
        public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool Awoken, Started;
        [NonSerialized] internal readonly List<Stack<IEnumerator>> Coroutines = new List<Stack<IEnumerator>>();

        public void StartCoroutine(IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            Coroutines.Add(stack);
            Engine.Resume(this, stack);
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform(GameObject owner) { gameObject = owner; }

        public Transform parent => _parent;
        internal Transform Root => _parent == null ? this : _parent.Root;
        public Transform GetChild(int index) => Children[index];

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(LossyScale, p);

        Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = Quaternion.Inverse(rotation) * (world - position), s = LossyScale;
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }

        internal Vector3 LossyScale => _parent == null ? localScale : Vector3.Scale(_parent.LossyScale, localScale);

        /// <summary>
        /// Keeps only the world position; world rotation and scale then follow the new parent,
        /// while Unity's SetParent keeps all three by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            _parent?.Children.Remove(this);
            _parent = newParent;
            _parent?.Children.Add(this);
            position = world;
        }

        public void Translate(Vector3 translation) => position = position + rotation * translation;
    }
}
