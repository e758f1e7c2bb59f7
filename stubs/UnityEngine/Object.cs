/*
 * Stand-in for the Unity engine (UnityEngine): the engine's objects, game objects and their
 * components, as the scripts use them. Every game object belongs to the scene that Engine started
 * last; a game object is active in the scene when it and all its parents are.
 */
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastInstanceID;

        readonly int instanceID = ++lastInstanceID;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceID;
        }

        // The stand-in keeps one scene and loads no other, so every object already outlives loads.
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.AddToScene(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                    return found;
            }
            return default(T);
        }

        // Adds the component and, as the engine does, runs a MonoBehaviour's Awake at once.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.SendMessage(behaviour, "Awake");
            return component;
        }

        // This object's components first, then its children's, depth first, in order.
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectComponents(includeInactive, found);
            return found.ToArray();
        }

        void CollectComponents<T>(bool includeInactive, List<T> found)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (Component component in components)
            {
                if (component is T match)
                    found.Add(match);
            }
            foreach (Transform child in transform)
                child.gameObject.CollectComponents(includeInactive, found);
        }

        // An object of the scene, active in it, with that name; null when there is none.
        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in Engine.SceneObjects)
            {
                if (gameObject.name == name && gameObject.activeInHierarchy)
                    return gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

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
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public Vector3 eulerAngles { get; private set; }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles += new Vector3(xAngle, yAngle, zAngle);
        }

        // The children, in the order they were given this parent.
        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }
}
