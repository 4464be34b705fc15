// Stand-in for Unity's value types and small static services (vectors, Mathf, Random, Time,
// Debug, Application): only the members that the game and the example call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>From min up to max, max excluded; min when the range is empty.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    /// <summary>Scaled game time, advanced by PlayerLoop in frames of 0.02 s.</summary>
    public static class Time
    {
        internal static double elapsed;

        public static float time { get { return (float)elapsed; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    public enum RuntimePlatform { Android }

    /// <summary>The game runs as on its device, an Android phone.</summary>
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
    }
}
