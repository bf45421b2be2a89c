// Stand-in for the Unity engine (not the engine): the small types that the project's scripts call.
using System;
using System.IO;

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

        public static Vector2 down { get { return new Vector2(0, -1); } }
        public static Vector2 right { get { return new Vector2(1, 0); } }

        public static Vector2 operator *(Vector2 v, float d)
        {
            return new Vector2(v.x * d, v.y * d);
        }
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
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public enum KeyCode
    {
        None, Alpha1, Alpha2, Alpha3, Alpha4
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>max is exclusive.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        /// <summary>
        /// This overload never returns max, as NextDouble stays below 1, unlike Unity, where both
        /// ends of the float range are inclusive.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Time
    {
        public static int frameCount;
        /// <summary>The frame's length, and the fixed step inside FixedUpdate.</summary>
        public static float deltaTime;
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Engine.heldKeys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Engine.releasedKeys.Contains(key);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed numbers here, unlike Unity, where they report the real window or screen
        /// size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public class Camera
    {
        /// <summary>
        /// main is one fixed Camera that is no Component, unlike Unity, where Camera.main finds the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main = new Camera();
        public float orthographicSize = 5f;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>The Assets folder of the project root: the current folder unless GALLEDOR_ROOT names another.</summary>
        public static string dataPath
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("GALLEDOR_ROOT") ?? Directory.GetCurrentDirectory(), "Assets"); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class SpriteRenderer : Behaviour
    {
        Material ownMaterial;

        public Sprite sprite;

        /// <summary>Each renderer has a material of its own.</summary>
        public Material material
        {
            get { return ownMaterial ?? (ownMaterial = new Material()); }
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }
}
