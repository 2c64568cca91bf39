// A plain stand-in for the Unity engine, which can't be had here: only the members that the menu
// scripts, the example and the tests call. It draws nothing, plays no sound and loads no scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        private bool destroyed;

        // A copy of the original's GameObject with its components and children.
        public static T Instantiate<T>(T original) where T : Component =>
            (T)original.gameObject.Clone().components[original.gameObject.components.IndexOf(original)];

        public static void Destroy(Object obj) => obj.destroyed = true;

        // As in the engine, a destroyed object compares equal to null.
        private static bool Gone(Object obj) => obj is null || obj.destroyed || obj is Component c && c.gameObject.destroyed;

        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // Calls the method of that name, private ones too, on each component that has it.
        public void SendMessage(string methodName) => components.ToList().ForEach(component => component.Call(methodName));

        internal GameObject Clone()
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            foreach (var component in components.Skip(1))
            {
                var clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Clone().transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

        internal virtual Component Copy() => (Component)MemberwiseClone();

        internal void Call(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parent;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        // There are no positions here, so worldPositionStays changes nothing.
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Calls the method once the clock has moved on by that many seconds of scaled time.
        public void Invoke(string methodName, float time) => Time.invokes.Add((Time.time + time, this, methodName));
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        // No animation runs here.
        public void SetTrigger(string name) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;

        public bool isPlaying { get; private set; }

        // There is no sound device: playing only marks the source as playing.
        public void Play() => isPlaying = true;
    }

    public struct Vector2
    {
        public float x, y;
    }

    public class HideInInspector : Attribute { }

    public static class Time
    {
        public static float timeScale = 1f;
        internal static readonly List<(float at, MonoBehaviour target, string method)> invokes = new();

        public static float time { get; private set; }

        // Stand-in only: the engine's frame, moving the clock on by deltaTime seconds scaled by
        // timeScale and running the invokes that are then due.
        public static void Advance(float deltaTime)
        {
            time += deltaTime * timeScale;
            foreach (var due in invokes.Where(invoke => invoke.at <= time).ToList())
            {
                invokes.Remove(due);
                due.target.Call(due.method);
            }
        }
    }

    public static class Input
    {
        // Stand-in only: the button pressed during this frame, or null.
        public static string pressedButton;

        public static bool GetButtonDown(string buttonName) => pressedButton == buttonName;
    }

    public static class Application
    {
        public static void Quit() => Environment.Exit(0);
    }

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * System.Random.Shared.Next((1 << 24) + 1) / (1 << 24);
    }

    public static class Resources
    {
        // The Resources file of that name beside the program, or null when there is none.
        public static Object Load(string path)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    // Kept in PlayerPrefs.txt in the current folder, one key=value a line, in invariant culture.
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        private static Dictionary<string, string> Read() => File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue) =>
            Read().TryGetValue(key, out var value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static float GetFloat(string key, float defaultValue) =>
            Read().TryGetValue(key, out var value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetFloat(string key, float value)
        {
            var values = Read();
            values[key] = value.ToString(CultureInfo.InvariantCulture);
            File.WriteAllLines(FileName, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static void DeleteAll() => File.Delete(FileName);
    }
}
