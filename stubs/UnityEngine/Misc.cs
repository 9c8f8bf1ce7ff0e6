/*
 * Stand-in for the Unity engine (not Unity): camera, screen, input, platform, saved preferences,
 * console, resources, audio, particles and renderers, as the game's scripts call them. Audio is
 * silent and nothing is drawn: sprites and clips are blank named placeholders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllObjects())
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.isEnabled && go.tag == "MainCamera" && go.activeInHierarchy) return camera;
                }
                return null;
            }
        }

        // Orthographic: the screen's centre is the camera's x and y, orthographicSize units up to the top.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 at = transform.position;
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            return new Vector3(at.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                at.y + (position.y - Screen.height / 2f) * unitsPerPixel, at.z + position.z);
        }
    }

    /// <summary>A phone held upright.</summary>
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    /// <summary>Fed by the host (Engine.Touch and Engine.Release).</summary>
    public static class Input
    {
        internal static bool held;
        internal static int downFrame;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && downFrame == Engine.frame; }
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    /// <summary>The stand-in plays the phone the game is built for.</summary>
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    /// <summary>Typed values saved to a file, so that a second run remembers them.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>Where the values are kept; setting it loads that file (the host sets it).</summary>
        public static string FilePath
        {
            get { return file; }
            set
            {
                file = value;
                values.Clear();
                if (!File.Exists(file)) return;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    if (parts[1] == "int") values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                    else values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                }
            }
        }

        // As in Unity, a value saved as one type reads as the default under the other.
        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { values[key] = value; Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }

        static void Save()
        {
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
                lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "float") + "\t" + ((IFormattable)pair.Value).ToString(null, CultureInfo.InvariantCulture));
            File.WriteAllLines(file, lines);
        }
    }

    /// <summary>Text lines to the host's console (Engine.Log).</summary>
    public static class Debug
    {
        public static void Log(object message) { Engine.Log.Add(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Log.Add("Error: " + message); }
    }

    /// <summary>Assets the host registered by name (Engine.AddResource).</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.resources.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public sealed class Sprite : Object
    {
        public Sprite(string name) { objectName = name; }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name) { objectName = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    /// <summary>Emits from Play until its duration (one second) has passed on scaled time, or until Pause.</summary>
    public class ParticleSystem : Component
    {
        const float duration = 1f;
        float playedAt = float.NegativeInfinity;

        public bool isEmitting { get { return Time.time - playedAt < duration; } }
        public void Play() { playedAt = Time.time; }
        public void Pause() { playedAt = float.NegativeInfinity; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class TrailRenderer : Component
    {
        public string sortingLayerName;
        public int sortingOrder;
    }

    /// <summary>Stand-in for the phone's Java side: it logs the calls it is asked to make.</summary>
    public class AndroidJavaObject
    {
        internal readonly string description;
        internal AndroidJavaObject(string description) { this.description = description; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(description + "." + fieldName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            List<string> shown = new List<string>();
            foreach (object arg in args) shown.Add(arg is AndroidJavaObject java ? java.description : arg + "");
            Debug.Log("Java: " + description + "." + methodName + "(" + string.Join(", ", shown) + ")");
        }
    }
}
