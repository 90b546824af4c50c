// Stand-in for the Unity engine: the base of every engine object, and the scene's game objects
// with their components. There is no scene file: an object that is looked up and does not exist
// is made blank on the spot, and so is a component that GetComponent asks for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        protected virtual Object Clone()
        {
            return (Object)MemberwiseClone();
        }

        protected virtual void OnDestroyObject()
        {
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)original.Clone();
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
                obj.OnDestroyObject();
        }

        /// <summary>
        /// The components of that type on the active objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.All.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();

        private readonly List<Component> Components = new List<Component>();

        public readonly Transform transform;

        public int layer;

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            Attach(transform);
            All.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            foreach (var component in Components)
            {
                if (component is T found)
                    return found;
            }
            if (typeof(T).IsAbstract || !typeof(Component).IsAssignableFrom(typeof(T)))
                return default(T);
            return (T)(object)AddComponent(typeof(T));
        }

        internal IEnumerable<T> GetComponents<T>()
        {
            return Components.OfType<T>();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            Components.Add(component);
        }

        internal void RemoveComponent(Component component)
        {
            Components.Remove(component);
        }

        /// <summary>
        /// A name with slashes is a path from a root object. A missing object is made blank at the
        /// root.
        /// </summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            var root = All.FirstOrDefault(o => o.name == parts[0] && o.transform.parent == null)
                ?? All.FirstOrDefault(o => o.name == parts[0])
                ?? new GameObject(parts[0]);
            return parts.Length == 1 ? root : root.transform.Find(string.Join("/", parts.Skip(1))).gameObject;
        }

        protected override void OnDestroyObject()
        {
            foreach (var child in transform.Children.ToList())
                child.gameObject.OnDestroyObject();
            transform.parent = null;
            All.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Calls the method of that name, public or not, on every MonoBehaviour of the object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>().ToList())
            {
                var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (method != null)
                    method.Invoke(behaviour, null);
            }
        }

        protected override void OnDestroyObject()
        {
            gameObject.RemoveComponent(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }
}
