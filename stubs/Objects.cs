// Stand-in for the Unity engine, not Unity itself: objects, components and transforms, as far as
// the scripts in src/ and the player call them. Its design is described in the README.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// A component passed here is copied alone and keeps the original's gameObject, so the name
        /// setter renames the original's object. Unity copies the whole GameObject and returns the
        /// matching component of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject gameObject)
            {
                return (T)(Object)Engine.Copy(gameObject, null, null);
            }
            T copy = (T)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Engine.Copy(original, parent, null);
        }

        /// <summary>
        /// The rotation is ignored here, while Unity applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Engine.Copy(original, parent, position);
        }

        public static void Destroy(Object obj)
        {
            Engine.destroying.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            return Engine.Live<T>(includeInactive).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Live<T>(false).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        /// <summary>
        /// Gets a RectTransform here, where Unity gives a plain Transform.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            Engine.Attach(this, new RectTransform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                Engine.Activate(this, value);
            }
        }

        public bool CompareTag(string value) => tag == value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Engine.Attach(this, component);
            Engine.Wake(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Only sums local positions up the parents, while Unity also applies each parent's
        /// rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount => children.Count;
        /// <summary>
        /// Fixed axes here; Unity turns them with the rotation.
        /// </summary>
        public Vector3 right => new Vector3(1, 0, 0);
        public Vector3 up => new Vector3(0, 1, 0);
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
            if (was != gameObject.activeInHierarchy)
            {
                Engine.Activate(gameObject, !was);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
