// Stand-in for the Unity engine (UnityEngine): time, logging, application, input, settings, JSON,
// 2D overlap queries and the plain components the scripts touch. No rendering or physics step.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum LogType { Error, Log }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message, LogType.Log);
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error);
        }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static string dataPath = Path.Combine(Path.GetTempPath(), "unity-player-data");

        /// <summary>Settable here so a test can point the saves at a folder of its own.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        /// <summary>Sends OnApplicationQuit to every running script, as the player does on quitting.</summary>
        public static void Quit()
        {
            EngineHost.Broadcast("OnApplicationQuit");
        }

        internal static void Raise(string text, LogType type)
        {
            // Listeners always get an empty stack trace here; Unity passes the stack of the
            // logging call.
            if (logMessageReceived != null) logMessageReceived(text, "", type);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // Built from the machine and user names, whereas Unity derives the identifier from the
            // device.
            get { return Environment.MachineName + "-" + Environment.UserName; }
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return EngineHost.keysDown.Contains(key);
        }
    }

    /// <summary>Public fields of [Serializable] classes, as Unity's JsonUtility writes them.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes and reads public settable properties and does not check
        /// [Serializable], unlike Unity's JsonUtility, which handles serializable fields only.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public static class Physics2D
    {
        /// <summary>The first enabled collider, on an active object in a scene and on a layer of the mask, that touches the circle.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (GameObject go in EngineHost.objects)
            {
                if (!go.InScene || !go.activeInHierarchy || (layerMask & 1 << go.layer) == 0) continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider2D col && col.enabled && col.Distance(point) <= radius) return col;
                }
            }
            return null;
        }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>Distance from the point to the collider's edge.</summary>
        internal virtual float Distance(Vector2 point)
        {
            return ((Vector2)transform.position - point).magnitude;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Distance(Vector2 point)
        {
            // Only this transform's local x scale sizes the circle, whereas Unity scales the
            // radius by the larger of the world x and y scales.
            return base.Distance(point) - radius * Math.Abs(transform.localScale.x);
        }
    }

    /// <summary>An upright capsule: size.x wide and size.y tall.</summary>
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);

        internal override float Distance(Vector2 point)
        {
            float scale = Math.Abs(transform.localScale.x);
            float half = Math.Max(0, size.y - size.x) / 2 * scale;
            Vector3 centre = transform.position;
            float y = Mathf.Clamp(point.y, centre.y - half, centre.y + half);
            return (new Vector2(centre.x, y) - point).magnitude - size.x / 2 * scale;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 centerOfMass;
        public float inertia;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.objects)
                {
                    if (go.tag == "MainCamera" && go.InScene && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                }
                return null;
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size;
    }

    public class LineRenderer : Component
    {
        public int positionCount;
        Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] points)
        {
            positions = (Vector3[])points.Clone();
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    /// <summary>Blank art: a sprite holds no image.</summary>
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }
}
