// A plain stand-in for Unity's engine (UnityEngine): it renders nothing, plays and vibrates
// nothing, and holds only the members this project calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Mathf
    {
        public static int Abs(int value)
        {
            return Math.Abs(value);
        }
    }

    public class Random
    {
        private static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }

    public class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, unlike Unity, which keeps them between
        /// runs.
        /// </summary>
        private static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static int GetInt(string key)
        {
            int value;
            ints.TryGetValue(key, out value);
            return value;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("AudioSource: play clip " + clip.name);
        }
    }

    public class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("Handheld: vibrate");
        }
    }
}
