// Stand-in for the Unity engine: the base of everything in a scene, and the scene search.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Components of type T on active GameObjects, in the order they were created.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.scene.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        /// <summary>Removes a GameObject (with its children) or a component, calling OnDisable and OnDestroy.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (var component in go.components.ToArray()) Destroy(component);
                go.transform.SetParent(null);
                GameObject.scene.Remove(go);
            }
            else if (obj is Component component && component.gameObject.components.Remove(component))
            {
                component.Deactivate();
                (component as Behaviour)?.Call("OnDestroy");
            }
        }
    }

    /// <summary>Parent and children of a GameObject, so that GetComponentInChildren finds children.</summary>
    public class Transform
    {
        public GameObject gameObject { get; }
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }
}
