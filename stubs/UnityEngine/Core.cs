// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform and the inspector attributes). Plain C#: no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object => Engine.Instantiate(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = Engine.Instantiate(original, null, false);
            var t = clone is GameObject go ? go.transform : (clone as Component).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DontDestroyOnLoad(Object obj) => Engine.Keep(obj);
        public static T FindObjectOfType<T>() where T : Object => Engine.FindObjectOfType<T>();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfValue = true, isPrefab, keep;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject made with new GameObject gets a RectTransform as its first
            // component, and transform reads components[0]; Unity gives such objects a plain
            // Transform.
            AddComponentInternal(typeof(RectTransform));
            Engine.Register(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            if (!value) Engine.Deactivating(this);
            activeSelfValue = value;
            if (value && !was && activeInHierarchy) Engine.Activated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = AddComponentInternal(type);
            Engine.Added(c);
            return c;
        }
        internal Component AddComponentInternal(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string t) => tag == t;
        /// <summary>
        /// A tag that no live, active object carries gives null here whether or not the tag is
        /// defined; Unity throws for a tag that is not defined in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string t) => Engine.Live().FirstOrDefault(g => g.activeInHierarchy && g.tag == t);
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        [NonSerialized] internal bool awoken, started;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.tag == t;
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (value == enabledValue) return;
                enabledValue = value;
                if (gameObject != null && gameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled => enabledValue && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal float waitUntil;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
        public void CancelInvoke() => Engine.CancelInvoke(this);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentValue;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal float localAngle;

        public Transform parent { get => parentValue; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> Walk() => new[] { this }.Concat(children.SelectMany(c => c.Walk()));

        float WorldAngle => localAngle + (parentValue is null ? 0 : parentValue.WorldAngle);
        public Vector3 lossyScale => parentValue is null ? localScale : Vector3.Scale(localScale, parentValue.lossyScale);

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = Rotate2D(Vector3.Scale(p, lossyScale), WorldAngle) + position;
            // The z coordinate is only offset by the parent's z here, never scaled; Unity scales
            // local z by the lossy scale.
            return new Vector3(q.x, q.y, position.z + p.z);
        }
        static Vector3 Rotate2D(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        public Vector3 position
        {
            get => parentValue is null ? localPosition : parentValue.TransformPoint(localPosition);
            set
            {
                if (parentValue is null) { localPosition = value; return; }
                var p = parentValue;
                var s = p.lossyScale;
                var q = Rotate2D(value - p.position, -p.WorldAngle);
                localPosition = new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, value.z - p.position.z);
            }
        }

        public Vector3 eulerAngles
        {
            // Only the z angle is kept in this stub, so x and y always read 0; Unity keeps all
            // three axes.
            get => new Vector3(0, 0, Mathf.Repeat(WorldAngle, 360f));
            set => localAngle = value.z - (parentValue is null ? 0 : parentValue.WorldAngle);
        }
        public Vector3 localEulerAngles
        {
            get => new Vector3(0, 0, Mathf.Repeat(localAngle, 360f));
            set => localAngle = value.z;
        }
        /// <summary>
        /// The world z angle is kept in degrees in the z field, not as the four unit components of
        /// a Unity quaternion, so these values only make sense inside this stub.
        /// </summary>
        public Quaternion rotation { get => new Quaternion { z = WorldAngle }; set => rawAngle = value.z; }
        internal float rawAngle { get => WorldAngle; set => eulerAngles = new Vector3(0, 0, value); }

        public Vector3 up => Rotate2D(Vector3.up, WorldAngle);
        public Vector3 right => Rotate2D(Vector3.right, WorldAngle);

        public void Rotate(Vector3 euler) => localAngle += euler.z;
        /// <summary>
        /// The x and y angles are dropped here; Unity turns the transform about all three axes.
        /// </summary>
        public void Rotate(float x, float y, float z) => localAngle += z;

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            float angle = WorldAngle;
            parentValue?.children.Remove(this);
            parentValue = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                var ps = newParent is null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
                position = pos;
                rawAngle = angle;
            }
        }
    }

    /// <summary>A rotation about z only, kept in degrees as given.</summary>
    public struct Quaternion
    {
        public float z;
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// anchoredPosition is simply the local x and y here; Unity measures it from the anchors
        /// and pivot of the parent rect.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
}
