// Stand-in for the Unity engine: objects, components, behaviours and the transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        public string name { get; set; }

        [NonSerialized]
        internal bool destroyed;

        /// <summary>
        /// False for null and for an object whose destruction has taken effect.
        /// </summary>
        public static implicit operator bool(Object o) {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        /// <summary>
        /// Takes effect at the end of the frame; null is ignored.
        /// </summary>
        public static void Destroy(Object o) {
            if (!ReferenceEquals(o, null)) {
                Engine.doomed.Add(o);
            }
        }

        /// <summary>
        /// Every component of the type on an active object of the level.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// Copies the original's whole hierarchy into the level, as the engine does for a prefab or a
        /// scene object: references inside the hierarchy point at the copy's counterparts. Nothing
        /// turns an object, so the rotation is not kept.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.position = position;
            foreach (Component c in map.Values.OfType<Component>().ToList()) {
                Engine.Send(c, "Awake");
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map) {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = copy;
            foreach (Component c in source.components) {
                map[c] = c is Transform ? copy.transform : copy.Add((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in source.transform.children) {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parent = copy.transform;
            }
            return copy;
        }

        /// <summary>
        /// Copies what the engine serializes: the engine's own state, and the game's public or
        /// [SerializeField] fields. A Renderer gets its own Material.
        /// </summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    bool engineField = t.Assembly == typeof(Object).Assembly;
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(engineField || f.IsPublic || f.IsDefined(typeof(SerializeField)))) {
                        continue;
                    }
                    object value = f.GetValue(from);
                    if (value is Material m) {
                        value = new Material { color = m.color };
                    } else if (value is Object o && map.TryGetValue(o, out Object counterpart)) {
                        value = counterpart;
                    }
                    f.SetValue(to, value);
                }
            }
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public bool activeSelf = true;

        [NonSerialized]
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }

        /// <summary>
        /// A new object is part of the level until Engine.MakePrefab keeps it out.
        /// </summary>
        public GameObject(string name) {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)Add(new Transform());
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            activeSelf = value;
        }

        internal Component Add(Component c) {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Runs the component's Awake at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            T c = (T)Add(new T());
            Engine.Send(c, "Awake");
            return c;
        }

        public T GetComponent<T>() {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// An active object of the level with that name, or null.
        /// </summary>
        public static GameObject Find(string name) {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object {
        [field: NonSerialized]
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

        public bool CompareTag(string tag) {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() {
            return gameObject.GetComponents<T>();
        }

        /// <summary>
        /// This object first, then its parents.
        /// </summary>
        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent) {
                T found = t.GetComponent<T>();
                if (found != null) {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// This object and every object below it.
        /// </summary>
        public T[] GetComponentsInChildren<T>() {
            return GetComponents<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        [NonSerialized]
        internal bool started;
    }

    public class Transform : Component {
        Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        [NonSerialized]
        Transform parentField;

        [NonSerialized]
        internal readonly List<Transform> children = new List<Transform>();

        internal Vector3 lossyScale {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        /// <summary>
        /// World position: follows the parent's position and scale.
        /// </summary>
        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set {
                if (parent == null) {
                    localPosition = value;
                } else {
                    Vector3 offset = value - parent.position, scale = parent.lossyScale;
                    localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
                }
            }
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent {
            get { return parentField; }
            set {
                Vector3 world = position;
                parentField?.children.Remove(this);
                parentField = value;
                parentField?.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Nothing in the game turns an object, so a direction stays as it is.
        /// </summary>
        public Vector3 TransformDirection(Vector3 direction) {
            return direction;
        }
    }
}
