// Stand-in for UnityEngine.UI (Graphic, Image, Text, Button, ScrollRect) and UnityEngine.Events:
// plain state holders; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners.ToArray())
            {
                call();
            }
        }

        // A copied object keeps the listeners wired to its own parts, as inspector wiring does.
        internal UnityEvent Remap(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction call in m_Listeners)
            {
                if (call.Target is Object o && map.TryGetValue(o, out Object target))
                {
                    copy.m_Listeners.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
                }
                else
                {
                    copy.m_Listeners.Add(call);
                }
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        private UnityEvent m_OnClick = new UnityEvent();

        public UnityEvent onClick => m_OnClick;
        /// <summary>
        /// In this stub image is the Image component on the button's own object; in Unity it is the
        /// button's target graphic cast to Image, which may sit on another object or be null.
        /// </summary>
        public Image image => GetComponent<Image>();
    }

    public class ScrollRect : MonoBehaviour
    {
        public bool horizontal = true;
    }
}
