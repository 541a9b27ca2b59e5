// Stand-in for Unity's engine: objects, game objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object _object) => !(_object is null) && !_object.destroyed;
        public static bool operator ==(Object _a, Object _b) => _a ? ReferenceEquals(_a, _b) : !_b;
        public static bool operator !=(Object _a, Object _b) => !(_a == _b);

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation, Transform _parent = null) where T : Object
        {
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            // Only a GameObject can be cloned in this stub, since a Component makes Copy get null;
            // Unity also takes a Component, clones its whole GameObject and returns the matching
            // component.
            GameObject clone = GameObject.Copy(_original as GameObject, _parent, clones);
            foreach (KeyValuePair<Object, Object> pair in clones.Where(pair => pair.Key is Component))
                for (Type type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // What Unity serializes: public or [SerializeField] fields of scripts, and the engine's own state
                        if (field.IsDefined(typeof(NonSerializedAttribute)) || !field.IsPublic && !field.IsDefined(typeof(SerializeField)) && type.Assembly != typeof(Object).Assembly)
                            continue;
                        object value = field.GetValue(pair.Key);
                        // Values that are not cloned objects are set as they are, so a list or
                        // other reference-type field is shared with the original; Unity serializes
                        // such fields, so the clone gets its own copy.
                        field.SetValue(pair.Value, value is Object reference && clones.TryGetValue(reference, out Object inside) ? inside : value);
                    }
            clone.name += "(Clone)";
            clone.transform.position = _position;
            clone.transform.rotation = _rotation;
            Host.Wake(clone);
            return (T)(Object)clone;
        }

        public static void Destroy(Object _object)
        {
            Host.destroys.Add(_object);
        }

        public static void DontDestroyOnLoad(Object _object)
        {
            (_object as GameObject ?? ((Component)_object).gameObject).keep = true;
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Host.objects.Where(gameObject => gameObject.activeInHierarchy).SelectMany(gameObject => gameObject.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string _name, params Type[] _components)
        {
            name = _name;
            Host.objects.Add(this);
            Attach(_components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in _components.Where(type => !typeof(Transform).IsAssignableFrom(type)))
                AddComponent(type);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        public static GameObject Find(string _name)
        {
            return Host.objects.FirstOrDefault(gameObject => gameObject.name == _name && gameObject.activeInHierarchy);
        }

        public void SetActive(bool _value)
        {
            activeSelf = _value;
            Host.Wake(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type _type)
        {
            Component component = Attach(_type);
            Host.Wake(this);
            return component;
        }

        private Component Attach(Type _type)
        {
            Component component = (Component)Activator.CreateInstance(_type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // This object's components and those of its active children, below it.
        internal IEnumerable<Component> Tree()
        {
            return components.Concat(transform.children.Where(child => child.gameObject.activeSelf).SelectMany(child => child.gameObject.Tree()));
        }

        // A new hierarchy like this one, its components blank and not yet awake; the clone of each original goes into _clones.
        internal static GameObject Copy(GameObject _original, Transform _parent, Dictionary<Object, Object> _clones)
        {
            GameObject clone = new GameObject(_original.name, _original.transform.GetType()) { tag = _original.tag, layer = _original.layer };
            clone.activeSelf = _original.activeSelf;
            clone.transform.SetParent(_parent);
            _clones[_original] = clone;
            _clones[_original.transform] = clone.transform;
            foreach (Component component in _original.components.Skip(1))
                _clones[component] = clone.Attach(component.GetType());
            foreach (Transform child in _original.transform.children)
                Copy(child.gameObject, clone.transform, _clones);
            return clone;
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.Tree().OfType<T>().ToArray();
        }
    }

    public class MonoBehaviour : Component
    {
        [NonSerialized] internal bool awoken, enabledNow, started;

        public void StartCoroutine(IEnumerator _routine)
        {
            Host.StartCoroutine(this, _routine);
        }

        public void Invoke(string _method, float _delay)
        {
            Host.invokes.Add((this, _method, Time.time + _delay));
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;
        public int childCount => children.Count;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.rotation * Vector3.Scale(parent.lossyScale, localPosition) + parent.position; }
            set { localPosition = parent == null ? value : Vector3.Scale(Inverse(parent.lossyScale), Quaternion.Inverse(parent.rotation) * (value - parent.position)); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Transform Find(string _name)
        {
            // Only a direct child with exactly this name is found; Unity's Transform.Find also
            // takes a path such as a/b to reach deeper children.
            return children.FirstOrDefault(child => child.name == _name);
        }

        public Transform GetChild(int _index)
        {
            return children[_index];
        }

        // Keeps the world position, rotation and scale, as Unity does.
        public void SetParent(Transform _parent)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = _parent;
            _parent?.children.Add(this);
            localScale = parent == null ? worldScale : Vector3.Scale(worldScale, Inverse(parent.lossyScale));
            rotation = worldRotation;
            position = worldPosition;
            Host.Wake(gameObject);
        }

        public void Rotate(Vector3 _eulers)
        {
            localRotation = localRotation * Quaternion.Euler(_eulers.x, _eulers.y, _eulers.z);
        }

        public void Translate(Vector3 _translation)
        {
            position += rotation * _translation;
        }

        private static Vector3 Inverse(Vector3 _scale) => new Vector3(1 / _scale.x, 1 / _scale.y, 1 / _scale.z);
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax;
    }
}
