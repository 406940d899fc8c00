// Stand-in for the Unity engine: a GameObject of the one scene, holding components and
// starting their lifecycle (Awake and OnEnable when it becomes active, OnDisable when it does not).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Build an object inactive, add and set up its components, then SetActive(true),
        /// as a scene being loaded does: Awake then runs with the fields already set.</summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform(this);
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy) component.Activate();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>This object first, then its children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            foreach (var child in transform.children)
            {
                if (found != null) break;
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy) HierarchyActiveChanged(activeInHierarchy);
        }

        private void HierarchyActiveChanged(bool active)
        {
            foreach (var component in components.ToArray())
            {
                if (active) component.Activate();
                else component.Deactivate();
            }
            foreach (var child in transform.children.Where(c => c.gameObject.activeSelf).ToArray())
                child.gameObject.HierarchyActiveChanged(active);
        }
    }
}
