// Stand-in for UnityEngine.Debug, Application, SystemLanguage, Screen, Input, Gyroscope, Handheld, KeyCode, PlayerPrefs, Gizmos and the inspector
// attributes (Unity engine, not available here): plain versions that keep what they are given; keys are pressed by the host or a test.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>
    /// The numbers behind these members differ from Unity's, whose list is longer and starts with
    /// Afrikaans.
    /// </summary>
    public enum SystemLanguage { Chinese, English, French, German, Japanese, Portuguese, Russian, Spanish, ChineseSimplified, ChineseTraditional }

    public static class Application
    {
        static string s_persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>
        /// Settable here, unlike Unity's read-only property; each read creates the folder.
        /// </summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(s_persistentDataPath).FullName;
            set => s_persistentDataPath = value;
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here and fixed at 1920 by 1080 until set; Unity's are read-only.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
        }
    }

    public enum KeyCode { Alpha1 = 49, Alpha2 = 50 }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> s_pressed = new Dictionary<KeyCode, int>();

        // The host or a test presses a key: GetKeyDown answers true for it during the next frame only.
        public static void PressKey(KeyCode key) => s_pressed[key] = Time.frameCount + 1;

        public static bool GetKeyDown(KeyCode key) => s_pressed.TryGetValue(key, out int frame) && frame == Time.frameCount;

        public static Gyroscope gyro { get; } = new Gyroscope();
    }

    // No phone here: the gyroscope keeps the rate it is given (zero unless a test sets it).
    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Vector3 rotationRateUnbiased { get; set; }
    }

    // No phone here: a vibration is only counted.
    public static class Handheld
    {
        public static int vibrations { get; private set; }

        public static void Vibrate() => vibrations++;
    }

    /// <summary>
    /// Kept only in memory in this stub; Unity writes them to disk.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public static bool HasKey(string key) => s_values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => s_values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static void SetInt(string key, int value) => s_values[key] = value;

        public static string GetString(string key, string defaultValue = "") => s_values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetString(string key, string value) => s_values[key] = value;

        public static void DeleteAll() => s_values.Clear();
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius) { }

        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class TooltipAttribute : Attribute
    {
        /// <summary>
        /// These attributes drop their arguments here; Unity keeps them in public fields.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] m_types;

        public RequireComponent(Type requiredComponent) => m_types = new[] { requiredComponent };

        public RequireComponent(Type requiredComponent, Type requiredComponent2) => m_types = new[] { requiredComponent, requiredComponent2 };
    }
}
