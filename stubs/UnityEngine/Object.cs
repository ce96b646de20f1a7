// Stand-in for the Unity engine: the object model (Object, GameObject, Component, MonoBehaviour,
// Transform, RectTransform). Only the members that the game's scripts call.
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

        public virtual string name { get; set; }

        internal virtual bool IsDestroyed
        {
            get { return destroyed; }
        }

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            var aNull = (object)a == null || a.IsDestroyed;
            var bNull = (object)b == null || b.IsDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Plain reference equality here, so a destroyed object's Equals(null) is false in this
        /// stub, while in Unity Equals treats a destroyed object as null just as == does.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Gives the bare name in this stub; Unity adds the type in parentheses after it.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Clones the whole hierarchy of a GameObject, or of a component's GameObject and returns the
        /// clone's matching component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var component = original as Component;
            var source = component != null ? component.gameObject : (GameObject)(Object)original;
            var clone = source.Copy(null);
            clone.name = source.name + "(Clone)";
            Host.Wake(clone);
            return component != null ? (T)(Object)clone.components[source.components.IndexOf(component)] : (T)(Object)clone;
        }

        public static void Destroy(Object obj)
        {
            Host.destroying.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var component = target as Component;
            (component != null ? component.gameObject : (GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public int layer;
        public string tag = "Untagged";

        public Transform transform { get; private set; }

        /// <summary>
        /// typeof(RectTransform) among the types gives the object a RectTransform.
        /// </summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Host.roots.Add(transform);
            foreach (var type in types.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only wakes newly active scripts; Unity would also send OnEnable or OnDisable to the
            // scripts whose state changes.
            active = value;
            Host.Wake(this);
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is Collider2D)
            {
                Host.colliders.Add((Collider2D)component);
            }
            return component;
        }

        public Component AddComponent(Type type)
        {
            var component = Attach((Component)Activator.CreateInstance(type));
            Host.Wake(this);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return Host.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var component = t.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Calls the method of that name, with no argument or the one given, on every script.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is skipped silently in this stub, whereas Unity's
            // default SendMessage reports an error when there is no receiver.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Host.Call(behaviour, methodName, value);
            }
        }

        /// <summary>
        /// Active objects only; a name with slashes is a path from a root.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var first = name.Substring(0, name.IndexOf('/'));
                return Host.roots.Where(t => t.name == first && t.gameObject.activeInHierarchy)
                    .Select(t => t.Find(name.Substring(first.Length + 1))).FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy)?.gameObject;
            }
            return Host.All().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return Host.All().FirstOrDefault(g => g.tag == tag);
        }

        /// <summary>
        /// A copy of this hierarchy under parent: fresh components with the serialized fields copied,
        /// not yet awake.
        /// </summary>
        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name, transform.GetType());
            copy.transform.Move(parent);
            copy.active = active;
            copy.layer = layer;
            copy.tag = tag;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            if (transform is RectTransform)
            {
                ((RectTransform)copy.transform).sizeDelta = ((RectTransform)transform).sizeDelta;
            }
            foreach (var component in components.Skip(1))
            {
                var clone = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
                for (var type = component.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Private fields of scripts, even those marked SerializeField, are not
                        // copied, and UnityEvent fields keep the new instance's own value; Unity's
                        // Instantiate copies both.
                        if ((field.IsPublic || !(component is MonoBehaviour)) && !(field.GetValue(component) is UnityEngine.Events.UnityEventBase))
                        {
                            field.SetValue(clone, field.GetValue(component));
                        }
                    }
                }
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool IsDestroyed
        {
            get { return destroyed || gameObject.destroyed; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }
    }

    /// <summary>
    /// No rotation: a world position is the parent's position plus its lossyScale times localPosition.
    /// </summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                var scale = parent == null ? Vector3.one : parent.lossyScale;
                var offset = parent == null ? value : value - parent.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        internal void Move(Transform newParent)
        {
            (parent == null ? Host.roots : parent.children).Remove(this);
            parentTransform = newParent;
            (newParent == null ? Host.roots : newParent.children).Add(this);
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            Move(newParent);
            if (worldPositionStays)
            {
                position = world;
            }
            Host.Wake(gameObject);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Finds a child by name or by a path of names, inactive children included.
        /// </summary>
        public Transform Find(string path)
        {
            var found = this;
            foreach (var part in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(c => c.name == part);
            }
            return found;
        }

        public Transform FindChild(string path)
        {
            return Find(path);
        }
    }

    /// <summary>
    /// The pivot is the centre: the corners lie half the world size each way from the position.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public void GetWorldCorners(Vector3[] corners)
        {
            var half = new Vector3(sizeDelta.x * lossyScale.x / 2, sizeDelta.y * lossyScale.y / 2, 0);
            corners[0] = position - half;
            corners[1] = position + new Vector3(-half.x, half.y, 0);
            corners[2] = position + half;
            corners[3] = position + new Vector3(half.x, -half.y, 0);
        }
    }
}
