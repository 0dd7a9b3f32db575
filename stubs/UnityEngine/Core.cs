// Stand-in for the Unity engine (not the engine): time, input, platform, screen, camera, logging, maths
// and the attributes that scripts use. Input is set by the caller, as a device would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }

        public static float time { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        internal static void Reset()
        {
            deltaTime = time = realtimeSinceStartup = 0f;
        }

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            time += delta;
            // realtimeSinceStartup moves with the simulated frame time, unlike Unity, where it
            // follows the real clock whatever the frame times.
            realtimeSinceStartup += delta;
        }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

        /// <summary>Set by the caller (the stand-in's own setter).</summary>
        public static int touchCount { get; set; }

        /// <summary>Set by the caller (the stand-in's own setter).</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);

        /// <summary>The stand-in has no mouse, so no button is ever held or released.</summary>
        public static bool GetMouseButton(int button) => false;

        public static bool GetMouseButtonUp(int button) => false;

        /// <summary>The stand-in's own: the key reads as pressed down until the end of the next frame.</summary>
        public static void PressKey(KeyCode key) => KeysDown.Add(key);

        internal static void EndFrame()
        {
            KeysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            touchCount = 0;
            mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum RuntimePlatform
    {
        Android = 11
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>The build is an Android player (UNITY_ANDROID).</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static event LogCallback logMessageReceived;

        internal static void Log(string condition, LogType type) =>
            logMessageReceived?.Invoke(condition, Environment.StackTrace, type);

        internal static void Reset() => logMessageReceived = null;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;

        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size reads back at once and the fullscreen flag is ignored, unlike Unity,
            // where a resolution switch only takes effect when the current frame is finished.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);

        public static void LogWarning(object message) => Write(message, LogType.Warning);

        public static void LogError(object message) => Write(message, LogType.Error);

        public static void LogException(Exception exception) => Write(exception, LogType.Exception);

        static void Write(object message, LogType type)
        {
            Console.WriteLine($"[{type}] {message}");
            Application.Log(message?.ToString() ?? "Null", type);
        }
    }

    /// <summary>A plain orthographic camera: one world unit is one pixel, z is the distance from the camera.</summary>
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first enabled camera found, with no tag check, unlike Unity, whose Camera.main
        /// is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Array.Find(FindObjectsOfType<Camera>(), camera => camera.enabled);

        public Vector3 WorldToScreenPoint(Vector3 position) =>
            position - transform.position + new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            position + transform.position - new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;

        public static float Sign(float f) => f >= 0f ? 1f : -1f;
    }

    public static class Random
    {
        static readonly System.Random Generator = new System.Random();

        /// <summary>The maximum is exclusive.</summary>
        public static int Range(int minInclusive, int maxExclusive) => Generator.Next(minInclusive, maxExclusive);

        /// <summary>
        /// NextDouble stays below 1, so the maximum itself is never returned, unlike Unity's float
        /// Range, which includes both ends.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float) Generator.NextDouble() * (maxInclusive - minInclusive);
    }

    [Serializable]
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0f)
        {
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public static Vector3 one => new Vector3(1f, 1f, 1f);

        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public float magnitude => (float) Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 operator *(float d, Vector3 a) => a * d;

        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public bool Equals(Vector3 other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);

        public override bool Equals(object other) => other is Vector3 v && Equals(v);

        public override int GetHashCode() => HashCode.Combine(x, y, z);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    [Serializable]
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 center { get; set; }

        public Vector3 size { get; set; }
    }

    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
