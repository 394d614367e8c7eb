// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events): graphics that keep their colour,
// text and sprite, and buttons whose listeners a pointer click invokes. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize;
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<UnityAction> listeners = new List<UnityAction>();

            public void AddListener(UnityAction call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (UnityAction call in listeners.ToArray())
                {
                    call();
                }
            }

            // Listeners aimed at parts of a copied object are aimed at the copy's parts.
            internal ButtonClickedEvent Copy(Dictionary<Object, Object> map)
            {
                ButtonClickedEvent copy = new ButtonClickedEvent();
                foreach (UnityAction call in listeners)
                {
                    copy.AddListener(call.Target is Object target && map.TryGetValue(target, out Object aim) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), aim, call.Method) : call);
                }
                return copy;
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public Scrollbar verticalScrollbar;
    }

    public class Scrollbar : MonoBehaviour
    {
        public float value;
    }
}
