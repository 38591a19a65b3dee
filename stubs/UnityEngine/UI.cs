// Stand-in for the Unity engine's UI (UnityEngine.UI) and events: buttons with their click
// listeners, texts, images, toggles and dropdowns, as plain components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>Listeners as a scene saves them: a target object and a method name, kept through
    /// Instantiate.</summary>
    public class UnityEvent
    {
        private readonly List<(Object target, string method)> persistent = new List<(Object, string)>();

        public void AddPersistentListener(Object target, string method) { persistent.Add((target, method)); }

        public void Invoke()
        {
            foreach (var (target, method) in persistent.ToList())
            {
                if (target == null) continue;
                var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
                try { m.Invoke(target, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        internal UnityEvent CloneWith(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var (target, method) in persistent)
                copy.persistent.Add((map.TryGetValue(target, out var t) ? t : target, method));
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        /// <summary>
        /// Unity's dropdown event passes the chosen index to its listeners; here the event takes no
        /// argument, so listeners must read value.
        /// </summary>
        public class DropdownEvent : Events.UnityEvent { }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        private int _value;

        /// <summary>Setting a new value calls the change listeners, as a player's choice does.</summary>
        public int value
        {
            get { return _value; }
            set
            {
                var v = Math.Max(0, Math.Min(value, options.Count - 1));
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke();
            }
        }
    }
}
