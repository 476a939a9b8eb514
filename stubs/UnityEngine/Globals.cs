// Engine stand-in: time, input, screen, application, log, random and math, as plain statics.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// Each frame lasts a fixed 1/30 s times timeScale, unlike Unity, which measures frame
		/// time; with timeScale 0 no time passes.
		/// </summary>
		public static float deltaTime => timeScale / 30f;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool GetMouseButtonUp(int button) => button == 0 && Engine.s_mouseUp;
		public static bool GetKeyUp(KeyCode key) => Engine.s_keyUp == key;
	}

	public static class Screen
	{
		/// <summary>
		/// Plain settable fields here, where Unity's Screen.width and Screen.height are read-only.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Application
	{
		// The stand-in cannot vouch for a genuine build, so the check stays in force.
		public static bool genuineCheckAvailable => true;
		public static bool genuine => false;

		public static string persistentDataPath => Environment.GetEnvironmentVariable("UNITY_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-data");

		public static void LoadLevel(string name)
		{
			Engine.s_pendingLevel = name;
		}

		public static void Quit()
		{
			Engine.Quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Random
	{
		private static System.Random s_random = new System.Random();
		private static int s_seed;

		public static int seed
		{
			get { return s_seed; }
			set { s_seed = value; s_random = new System.Random(value); }
		}

		public static int Range(int min, int max) => s_random.Next(min, max);
		public static float Range(float min, float max) => min + (float)s_random.NextDouble() * (max - min);
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
	}

	public enum KeyCode { Escape }

	public enum WrapMode { Once }

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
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
	}
}
