// Stand-in for Unity's value types and static helpers (Vector2, Vector3, Color, Mathf, Random, Time,
// Application, Resources, Debug), the plain components the game names (Camera, Collider, and
// TrailRenderer over its base Renderer) and Sprite. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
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
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        /// <summary>
        /// Unity clamps t to 0..1 here; this stub does not, so t above 1 overshoots past b.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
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

        public static Color white => new Color(1, 1, 1, 1);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1);

        public static Color Lerp(Color x, Color y, float t) =>
            new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        /// <summary>
        /// Unity clamps t to 0..1; this stub extrapolates for t outside that range.
        /// </summary>
        public static float Lerp(float a, float b, float t) => a + (b - a) * t;
    }

    public static class Random
    {
        private static readonly System.Random s_Random = new System.Random();

        public static int Range(int min, int max) => s_Random.Next(min, max);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = ".";

        public static void Quit()
        {
            Host.Broadcast("OnApplicationQuit", null);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return s_Assets.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Host.s_Roots.ToArray())
                {
                    foreach (Camera camera in root.FindAll<Camera>())
                    {
                        if (camera.CompareTag("MainCamera"))
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }
    }

    public class Collider : Component
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }
}
