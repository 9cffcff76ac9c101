// Stand-in for Unity's UI and event types (UnityEngine.UI, UnityEngine.Events): the members the game's
// scripts call. Nothing is drawn; the host reads the texts and taps the buttons.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void RemoveListener(UnityAction call) { m_Listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction l in m_Listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        /// <summary>A copy keeps no listeners of the button it was made from.</summary>
        internal override Component CloneTo(GameObject go)
        {
            var b = (Button)base.CloneTo(go);
            b.onClick = new UnityEvent();
            return b;
        }
    }
}
