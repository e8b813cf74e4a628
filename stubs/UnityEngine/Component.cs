// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour. The frame loop in
// UnityStandIn.World calls the messages (Awake, Start, Update...) found by reflection.
using System.Collections;
using UnityStandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();

        /// <summary>Finds the component without adding one, even on a placeholder.</summary>
        public bool TryGetComponent<T>(out T component)
        {
            component = (T)(object)owner.Find(typeof(T));
            return component != null;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                World.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => World.StopCoroutine(routine);

        /// <summary>Calls the named method of this behaviour after the delay (game time).</summary>
        public void Invoke(string methodName, float time) => World.Invoke(this, methodName, time);
    }
}
