// A plain stand-in for the Unity engine's UI, event, audio and scene modules: only the members
// that the menu scripts, the example and the tests call. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action listeners;

        public void AddListener(Action call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T>
    {
        private Action<T> listeners;

        public void AddListener(Action<T> call) => listeners += call;

        public void Invoke(T arg) => listeners?.Invoke(arg);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();

        public Image image => GetComponent<Image>();

        // A copy starts with no listeners of its own.
        internal override Component Copy()
        {
            var copy = (Button)base.Copy();
            copy.onClick = new UnityEvent();
            return copy;
        }
    }

    public class Slider : Behaviour
    {
        public UnityEvent<float> onValueChanged = new();
        private float current;

        // The event fires only when the value really changes.
        public float value
        {
            get => current;
            set { if (current != value) { onValueChanged.Invoke(current = value); } }
        }
    }

    public class ScrollRect : Behaviour
    {
        public UnityEvent<Vector2> onValueChanged = new();
        private float vertical;

        public float verticalNormalizedPosition
        {
            get => vertical;
            set { if (vertical != value) { onValueChanged.Invoke(new Vector2 { y = vertical = value }); } }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new();

        public void SetFloat(string name, float value) => parameters[name] = value;

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Stand-in only: the scene last asked for. Scenes are not part of this project.
        public static string requestedScene;

        public static void LoadScene(string sceneName) => requestedScene = sceneName;
    }
}
