// Stand-in for the Unity UI components and events that the scripts use. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        /// <summary>A prefab's copy: listeners on copied objects call the copies, as the engine's persistent calls do.</summary>
        internal UnityEvent Copy(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = listeners.Select(l => l.Target is Object o && map.TryGetValue(o, out Object m)
                ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), m, l.Method) : l).ToList();
            return copy;
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color32 color = new Color32(255, 255, 255, 255);
    }

    public class Text : Graphic
    {
        string value = "";

        /// <summary>Null is kept as "", as the engine does.</summary>
        public string text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : Component
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Component
    {
        public float value;
    }

    public class GridLayoutGroup : Component
    {
        public int constraintCount;
    }
}
