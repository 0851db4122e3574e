// Stand-in for the Unity engine's Component and Behaviour: a part of a GameObject, with its lookups.
namespace UnityEngine
{
    /// <summary>
    /// Only these few lookups are given, unlike Unity's Component, which also has
    /// GetComponentInParent, CompareTag and SendMessage.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set { if (enabledValue == value) return; enabledValue = value; var mb = this as MonoBehaviour; if (mb != null) mb.Refresh(); }
        }
    }
}
