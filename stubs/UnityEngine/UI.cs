// Stand-in for the Unity engine's UnityEngine.UI components and UnityEngine.Events: Text and Image keep their values, nothing is drawn; a Button calls its onClick.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    // Player.Click stands for the event system's click.
    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color disabledColor { get; set; }
        /// <summary>
        /// This stub has only normal and disabled colours; Unity's block also holds highlighted,
        /// pressed and selected colours, a colour multiplier of 1 and a fade duration.
        /// </summary>
        public static ColorBlock defaultColorBlock
        {
            get { return new ColorBlock { normalColor = Color.white, disabledColor = new Color(0.784f, 0.784f, 0.784f, 0.502f) }; }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // The persistent calls set in the prefab run first, in order, then the listeners added by code.
    public class UnityEvent
    {
        internal List<PersistentCall> persistent = new List<PersistentCall>();
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            foreach (var call in persistent.ToArray()) call.Invoke();
            foreach (var call in listeners.ToArray()) call();
        }
    }

    [Serializable]
    internal sealed class PersistentCall
    {
        public Object target;
        public string method;
        public bool hasArg;
        public object arg;

        /// <summary>
        /// A method is matched by name and parameter count only, taking the first one found from
        /// the most derived type up, while Unity also matches the argument type.
        /// </summary>
        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            for (; type != null; type = type.BaseType)
                foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters) return m;
            return null;
        }

        internal void Invoke()
        {
            if (target == null) return;
            var m = Method(target.GetType(), method, hasArg ? 1 : 0);
            if (m == null) { Debug.LogError(string.Format("onClick: {0} has no method {1}", target.GetType().Name, method)); return; }
            try { m.Invoke(target, hasArg ? new[] { arg } : null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
