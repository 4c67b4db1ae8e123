// Stands in for the Unity engine: vectors, Mathf, Random, Time, Input and Application.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2(0, 0); }
		}

		public float magnitude {
			get { return (float) Math.Sqrt(x * x + y * y); }
		}

		public Vector2 normalized {
			get { return magnitude > 0 ? this / magnitude : zero; }
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) {
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator *(Vector2 a, float d) {
			return new Vector2(a.x * d, a.y * d);
		}

		public static Vector2 operator /(Vector2 a, float d) {
			return new Vector2(a.x / d, a.y / d);
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator /(Vector3 a, float d) {
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}
	}

	public static class Mathf {
		public const float Deg2Rad = (float) Math.PI / 180;

		public static float Min(float a, float b) {
			return Math.Min(a, b);
		}

		public static float Max(float a, float b) {
			return Math.Max(a, b);
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}

		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Math.Max(0, Math.Min(1, t));
		}

		/// <summary>Smooth noise between 0 and 1: a plain sum of waves, not Perlin's gradients.</summary>
		public static float PerlinNoise(float x, float y) {
			return (float) (0.5 + 0.25 * Math.Sin(x * 1.3 + y * 0.7) + 0.25 * Math.Sin(x * 0.4 - y * 1.9 + 1));
		}
	}

	public static class Random {
		internal static System.Random rng = new System.Random(0);

		/// <summary>The lower bound is included and the upper left out, whichever order they come in.</summary>
		public static int Range(int min, int max) {
			return min == max ? min : rng.Next(Math.Min(min, max), Math.Max(min, max));
		}

		/// <summary>
		/// NextDouble never reaches 1, so max is never returned, unlike Unity's float Range, which
		/// can return max.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (float) rng.NextDouble() * (max - min);
		}
	}

	/// <summary>A frame is 0.02 s, and the same for the fixed step.</summary>
	public static class Time {
		public static float time {
			get { return Engine.frame * deltaTime; }
		}

		public static float deltaTime {
			get { return 0.02f; }
		}

		public static float fixedDeltaTime {
			get { return 0.02f; }
		}
	}

	/// <summary>The host sets the axes and the held buttons for each frame.</summary>
	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> buttons = new HashSet<string>();
		internal static HashSet<string> before = new HashSet<string>();

		/// <summary>
		/// This stub returns the host's value at once, unlike Unity, which smooths keyboard axes
		/// toward their target over several frames.
		/// </summary>
		public static float GetAxis(string axisName) {
			return axes.ContainsKey(axisName) ? axes[axisName] : 0;
		}

		public static bool GetButton(string buttonName) {
			return buttons.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName) {
			return buttons.Contains(buttonName) && !before.Contains(buttonName);
		}
	}

	public static class Application {
		public static int loadedLevel;

		public static void LoadLevel(int index) {
			Engine.levelToLoad = index;
		}
	}
}
