// Stand-in for the Unity engine (headless): Debug, Application, Input, Screen, Camera, Resources, JsonUtility, attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    // One line each on the console; warnings and errors say so.
    public static class Debug
    {
        /// <summary>
        /// This stub always gives false, while Unity gives true in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.Out.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + Text(message));
        public static void LogException(Exception exception) => Console.Out.WriteLine("Exception: " + exception);
        static string Text(object message) => message?.ToString() ?? "Null";
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        /// <summary>
        /// This stub always gives true, while Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static RuntimePlatform platform => EngineHost.Platform;
        public static string dataPath => EngineHost.DataPath;
        /// <summary>
        /// This stub only prints the URL and opens nothing.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    // The mouse comes from EngineHost.Press (screen == world); there are no touches.
    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool down, held;
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Reset() { mouse = Vector3.zero; down = held = false; axes.Clear(); }

        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 is ever reported as pressed here, while Unity also reports the other mouse
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool touchSupported => false;
        public static Touch[] touches => new Touch[0];
        public static int touchCount => 0;
        /// <summary>
        /// An unknown axis name gives 0 here, while Unity throws an ArgumentException for an axis
        /// that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 in this stub, while Unity gives the actual screen
        /// size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    // Screen and world points map 1:1 (z kept).
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    // Load<T>(path) gives a blank asset of type T named after the whole path, the same one on each call.
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        internal static void Reset() => loaded.Clear();

        /// <summary>
        /// This never returns null, while Unity returns null when no asset exists at the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue((path, typeof(T)), out var asset) || asset == null)
            {
                asset = (T)Activator.CreateInstance(typeof(T), true);
                asset.name = path;
                loaded[(path, typeof(T))] = asset;
            }
            return (T)asset;
        }
    }

    // Fields as the engine serializes them: public or [SerializeField], not [NonSerialized]; no properties.
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) list.Add(f);
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only the one-type form is given here, while Unity also has constructors for two and
        /// three required types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
