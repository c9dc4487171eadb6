// Stand-in for the Unity engine, not Unity itself: values, time, input, screen and the device, as
// far as the scripts in src/ call them.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => Distance(a, b) < 1e-5f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return a + (b - a) * t;
        }

        public override bool Equals(object obj) => obj is Vector2 v && this == v;
        /// <summary>
        /// All vectors hash to 0 here, while Unity hashes the components.
        /// </summary>
        public override int GetHashCode() => 0;
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (Vector2)(a - b) == Vector2.zero && MathF.Abs(a.z - b.z) < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object obj) => obj is Vector3 v && this == v;
        public override int GetHashCode() => 0;
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green => new Color(0, 1, 0, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color blue => new Color(0, 0, 1, 1);
    }

    public struct Rect
    {
        public Vector2 position, size;

        public Rect(Vector2 position, Vector2 size)
        {
            this.position = position;
            this.size = size;
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }
    }

    public static class Mathf
    {
        public static float Log10(float f) => MathF.Log10(f);
        /// <summary>
        /// Math.Clamp throws when min exceeds max, while Unity's Mathf.Clamp does not throw.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>An int from min to max, max excluded; min when max is not above it.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
    }

    public static class Time
    {
        /// <summary>Each frame is 1/30 s times this much game time.</summary>
        public static float timeScale = 1;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1080 by 1920 here, while Unity reports the device's real size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static bool runInBackground;

        public static void Quit()
        {
            Engine.quitCalled = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Draws nothing here, while Unity draws the ray in the editor.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static Vector3 mousePosition => Camera.main.WorldToScreenPoint(Engine.pointer);
        /// <summary>
        /// The button is ignored, as is the key in GetKeyUp.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => Engine.pressed && !Engine.wasPressed;
        public static bool GetMouseButtonUp(int button) => !Engine.pressed && Engine.wasPressed;
        public static bool GetKeyUp(KeyCode key) => Engine.backKey;
    }

    public static class Handheld
    {
        /// <summary>
        /// Prints a marker line instead of vibrating the device.
        /// </summary>
        public static void Vibrate()
        {
            Debug.Log("[vibrate]");
        }
    }
}
