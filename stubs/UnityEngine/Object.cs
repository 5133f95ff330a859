// Stand-in for Unity's object model: Object (a destroyed one equals null), GameObject with its
// components, tags and lookups, Component, Behaviour and MonoBehaviour with coroutines and
// SendMessage. The scene's objects and the frame that drives them are in PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Object
    {
        public string name;
        /// <summary>
        /// Set at the end of the frame in which Destroy was called; from then on the object equals null.
        /// </summary>
        internal bool m_IsDestroyed;

        #region equality

        private static bool isNull(Object o)
        {
            return (object)o == null || o.m_IsDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (isNull(a) || isNull(b))
            {
                return isNull(a) && isNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other == null ? isNull(this) : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name;
        }

        #endregion

        #region statics

        /// <summary>
        /// Copies a GameObject with its children and components (field values included) into the
        /// scene and runs Awake on the copy at once.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            // A Component passed here throws on this cast, while Unity copies its GameObject and
            // returns the copy's matching component.
            GameObject source = (GameObject)original;
            return Instantiate(original, source.transform.position, source.transform.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = ((GameObject)original).copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            PlayerLoop.awake(copy);
            return copy;
        }

        /// <summary>
        /// Deferred to the end of the frame; a GameObject takes its children with it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                PlayerLoop.s_Destroyed.Add(obj);
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in PlayerLoop.sceneObjects())
            {
                Component component = go.GetComponent(type);
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        #endregion
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag that is not defined in the
        /// project is set.
        /// </summary>
        public string tag = "Untagged";
        internal readonly List<Component> m_Components = new List<Component>();
        private readonly Transform m_Transform;

        /// <summary>
        /// Joins the scene, unless the scene stand-in is building a prefab.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            m_Transform = (Transform)AddComponent(typeof(Transform));
            PlayerLoop.register(this);
        }

        public Transform transform { get { return m_Transform; } }

        #region Unity 4 shortcuts

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        #endregion

        #region components

        public T GetComponent<T>() where T : class
        {
            return GetComponent(typeof(T)) as T;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component) && !component.m_IsDestroyed)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches the component's type name.
        /// </summary>
        public Component GetComponent(string type)
        {
            foreach (Component component in m_Components)
            {
                if (component.GetType().Name == type && !component.m_IsDestroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (Component component in m_Components)
            {
                if (component is T && !component.m_IsDestroyed)
                {
                    found.Add(component as T);
                }
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// A component added to a running scene is woken at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            component.name = name;
            m_Components.Add(component);
            if (PlayerLoop.isRunning(this))
            {
                PlayerLoop.awake(component);
            }
            return component;
        }

        #endregion

        #region messages and tags

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>
        /// Calls the method of that name, private ones included, on every behaviour of the object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in m_Components.ToArray())
            {
                if (component is MonoBehaviour && !component.m_IsDestroyed)
                {
                    PlayerLoop.invoke((MonoBehaviour)component, methodName);
                }
            }
        }

        #endregion

        #region lookups

        public static GameObject Find(string name)
        {
            foreach (GameObject go in PlayerLoop.sceneObjects())
            {
                // Only an exact name matches here; Unity also reads a name containing '/' as a
                // path through the hierarchy.
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, unlike Unity, which throws.
            return PlayerLoop.sceneObjects().FindAll(go => go.tag == tag).ToArray();
        }

        #endregion

        /// <summary>
        /// A deep copy: children and components, each component a field-by-field clone.
        /// </summary>
        internal GameObject copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in m_Components)
            {
                if (!(component is Transform))
                {
                    copy.m_Components.Add(component.cloneFor(copy));
                }
            }
            foreach (Transform child in transform.m_Children)
            {
                child.gameObject.copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }

        public T GetComponent<T>() where T : class
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(string type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T[] GetComponents<T>() where T : class
        {
            return m_GameObject.GetComponents<T>();
        }

        internal virtual Component cloneFor(GameObject owner)
        {
            // A shallow copy: fields pointing at the source's own components, children, arrays or
            // lists stay shared, while Unity points them at the copies.
            Component copy = (Component)MemberwiseClone();
            copy.m_GameObject = owner;
            copy.name = owner.name;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: toggling it calls no OnEnable or OnDisable, unlike Unity, which calls
        /// them.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_IsStarted;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            if (coroutine.step())
            {
                PlayerLoop.s_Coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal override Component cloneFor(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.cloneFor(owner);
            copy.m_IsStarted = false;
            return copy;
        }
    }

    /// <summary>
    /// A running coroutine; it steps once a frame after the Update calls while its owner lives.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        private readonly IEnumerator m_Routine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        internal bool step()
        {
            // The yielded value is never read, so even WaitForSeconds resumes on the next frame,
            // while Unity waits for it.
            return m_Owner != null && m_Routine.MoveNext();
        }
    }

    public class AsyncOperation
    {
        public bool isDone;
    }

    public sealed class Transform : Component
    {
        private Vector3 m_LocalPosition;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localScale = Vector3.one;

        #region hierarchy

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (m_Parent != null)
                {
                    m_Parent.m_Children.Remove(this);
                }
                m_Parent = value;
                if (value != null)
                {
                    value.m_Children.Add(this);
                }
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        #endregion

        #region pose

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 position
        {
            // The parents' scale is not applied here, unlike Unity, where it scales the child's
            // world position.
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_Parent.rotation * m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        #endregion

        #region movement

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            rotate(Quaternion.AngleAxis(angle, axis), relativeTo);
        }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            rotate(Quaternion.Euler(eulerAngles), relativeTo);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotate(Quaternion.Euler(xAngle, yAngle, zAngle), Space.Self);
        }

        private void rotate(Quaternion turn, Space relativeTo)
        {
            if (relativeTo == Space.World)
            {
                rotation = turn * rotation;
            }
            else
            {
                m_LocalRotation = m_LocalRotation * turn;
            }
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
        }

        #endregion
    }
}
