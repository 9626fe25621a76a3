// Stand-in for Unity's UI (UnityEngine.UI) and its events (UnityEngine.Events), so that the game's scripts
// run here: written from what src/ and the start call, not from Unity's source. Engine.cs gives them input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(call => call());
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> listeners = new();
        public void AddListener(Action<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ToList().ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1f;
        public bool raycastTarget = true;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new();
    }

    public class Slider : Selectable
    {
        public UnityEvent<float> onValueChanged = new();
        // Where the Inspector adds an EventTrigger for the grab and the release of the handle.
        public UnityEvent onPointerDown = new(), onPointerUp = new();
        float current;

        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp01(value);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
        public UnityEvent<string> onSubmit = new();
        public bool isFocused { get; private set; }

        public void ActivateInputField() => isFocused = true;
        public void Select() => isFocused = true;

        // Return in the focused field: it gives up the focus and submits its text.
        internal void Submit()
        {
            isFocused = false;
            onSubmit.Invoke(text);
        }
    }
}
