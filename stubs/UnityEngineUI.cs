// Stand-in for Unity's UI and events: values and listeners, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (Action call in calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        readonly List<Action<T>> calls = new List<Action<T>>();
        public void AddListener(Action<T> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(T value)
        {
            foreach (Action<T> call in calls.ToArray())
                call(value);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// A toggle turned on turns off the other toggles of its group, found beside it.
    public class Toggle : Behaviour
    {
        bool on;
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                if (value && group != null)
                {
                    foreach (Transform other in group.transform.children)
                    {
                        Toggle toggle = other.gameObject.GetComponent<Toggle>();
                        if (toggle != null && toggle != this && toggle.group == group)
                            toggle.isOn = false;
                    }
                }
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
    }

    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
