// Stand-in for the Unity engine: components, and the lifecycle methods that the engine calls by
// name (Awake, OnEnable, OnDisable, Start, Update, OnDestroy), as Unity does.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal virtual void Activate() { }
        internal virtual void Deactivate() { }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        private bool awoken;
        internal bool started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;

        internal override void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (isEnabled) Call("OnEnable");
        }

        internal override void Deactivate()
        {
            if (awoken && isEnabled) Call("OnDisable");
        }

        /// <summary>Calls the parameterless method of that name, public or not, declared on this
        /// type or a base. An exception is logged, and the engine goes on.</summary>
        internal void Call(string method)
        {
            for (var type = GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (info == null) continue;
                try
                {
                    info.Invoke(this, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
                return;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        private readonly List<IEnumerator> startedThisFrame = new List<IEnumerator>();

        /// <summary>Runs to the first yield at once; the rest goes on one step a frame, from the next frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) startedThisFrame.Add(routine);
        }

        internal void StepCoroutines()
        {
            foreach (var routine in coroutines.ToArray())
            {
                if (!routine.MoveNext()) coroutines.Remove(routine);
            }
            coroutines.AddRange(startedThisFrame);
            startedThisFrame.Clear();
        }
    }
}
