// A plain stand-in for Unity's engine (UnityEngine): it renders nothing and holds only the members
// this project calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Acts at once, detaching the object and calling each component's OnDestroy. Unity instead
        /// destroys the object, with its children, after the current frame.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            gameObject.transform.SetParent(null);
            foreach (Component component in gameObject.components)
            {
                GameObject.Call(component, "OnDestroy", null);
            }
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
        }

        /// <summary>
        /// Runs Awake and Start at once, whereas Unity runs Start later, before the first frame
        /// update.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Call(component, "Awake", null);
            Call(component, "Start", null);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Throws when nothing receives the message, whereas Unity's default logs an error instead.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                received |= Call(component, methodName, value);
            }
            if (!received)
            {
                throw new MissingMethodException("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        internal static bool Call(Component component, string methodName, object value)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return false;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
            method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 position;
        private Transform parent;
        private List<Transform> children = new List<Transform>();

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }
    }
}
