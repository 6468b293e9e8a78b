// Stands in for Unity: Object, GameObject, Component, Transform and the scene they live in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        /// <summary>
        /// Every instance field of the copied components is copied, private ones too, with
        /// references into the copied hierarchy remapped. Unity copies only serialized fields and
        /// leaves the rest at their defaults.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = source.Copy(null, copies);
            copy.name = source.name + "(Clone)";
            // The clone is always made active here. In Unity the clone keeps the original's active
            // state, so an inactive prefab gives an inactive clone.
            copy.SetActive(true);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (KeyValuePair<object, object> pair in copies)
            {
                for (Type type = pair.Key.GetType(); !(pair.Key is Transform) && type.IsSubclassOf(typeof(Component)); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
                }
            }
            return (Object)copies[original];
        }

        static object Remap(object value, Dictionary<object, object> copies)
        {
            object copy;
            IList list = value as IList;
            if (value != null && copies.TryGetValue(value, out copy))
                return copy;
            if (list == null)
                return value;
            IList copyList = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
            for (int i = 0; i < list.Count; i++)
                copyList[i] = Remap(list[i], copies);
            return copyList;
        }

        /// <summary>
        /// Takes only a GameObject, and destroys it and its children at once, within the call.
        /// Unity also destroys components and delays destruction until after the current frame's
        /// updates.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject.Kill(((GameObject)obj).GetComponentsInChildren<Transform>());
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in GameObject.scene)
            {
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && go.ActiveInHierarchy)
                        found.Add(c);
                }
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeSelf { get; private set; }

        internal bool ActiveInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.ActiveInHierarchy); }
        }

        /// <summary>
        /// Only sets the flag and sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T)
                    return (T)c;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Includes inactive children and at most one component per object. Unity's version skips
        /// inactive objects by default and returns every matching component on each object.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            T component = GetComponent<T>();
            if (component != null)
                found.Add(component);
            foreach (Transform child in transform.children)
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        /// <summary>
        /// A message with no receiver is dropped silently, while Unity's SendMessage logs an error
        /// by default.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour)
                    ((MonoBehaviour)c).Send(methodName, value);
            }
        }

        internal GameObject Copy(Transform parent, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (Component c in components.GetRange(1, components.Count - 1))
            {
                copies[c] = Activator.CreateInstance(c.GetType());
                ((Component)copies[c]).gameObject = copy;
                copy.components.Add((Component)copies[c]);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform, copies);
            return copy;
        }

        internal static void Kill(Transform[] all)
        {
            foreach (Transform t in all)
                t.gameObject.SendMessage("OnDisable");
            foreach (Transform t in all)
                t.gameObject.SendMessage("OnDestroy");
            foreach (Transform t in all)
            {
                foreach (Component c in t.gameObject.components)
                    c.destroyed = true;
                t.gameObject.destroyed = true;
                scene.Remove(t.gameObject);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken;
        internal bool started;

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, body = routine };
            if (coroutine.Resume())
                Host.routines.Add(coroutine);
            return coroutine;
        }

        internal void Send(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && !destroyed)
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { value });
        }
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.rotation * localPosition + parentTransform.position; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
    }
}
