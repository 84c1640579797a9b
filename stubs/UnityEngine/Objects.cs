// Stand-in for the Unity engine: objects, components and the messages sent to scripts.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>
        /// The rotation is ignored and the prefab's child objects are not copied here, while Unity
        /// applies the rotation and clones the whole hierarchy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject prefab = (GameObject)original;
            GameObject clone = new GameObject(prefab.name + "(Clone)");
            clone.tag = prefab.tag;
            foreach (Component component in prefab.components.Skip(1)) {
                clone.Attach(component.Copy());
            }
            clone.transform.position = position;
            return clone;
        }

        public static void Destroy(Object obj) {
            Engine.destroyed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool bDestroyed;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            return (T)Attach(new T());
        }

        internal Component Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag) {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Engine.objects.Where(go => go.tag == tag).ToArray();
        }
    }

    public class Component : Object {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy() {
            return (Component)MemberwiseClone();
        }

        internal virtual void Tick(float deltaTime) {
        }
    }

    public class Transform : Component {
        public Vector3 eulerAngles;
        /// <summary>
        /// Assigning parent here keeps the local offset, so the world position shifts with the new
        /// parent; Unity's parent setter keeps the world position.
        /// </summary>
        public Transform parent;
        private Vector3 localPosition;

        public Vector3 position {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }

    public class MonoBehaviour : Component {
        internal bool bStarted;

        public void Invoke(string methodName, float time) {
            Engine.invokes.Add((this, methodName, Time.now + time));
        }

        internal void Send(string methodName, params object[] args) {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }
}
