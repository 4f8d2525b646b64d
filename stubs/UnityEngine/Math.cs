// Stand-in for the Unity engine: vectors, rects, colours, time, random numbers and the log.
using System;
using System.Globalization;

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

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	}

	// Carries only the Euler angles; no rotation math is done with it.
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	// Translation and scale only; TRS ignores the rotation.
	public struct Matrix4x4
	{
		internal Vector3 translation;
		internal Vector3 scale;

		internal static Matrix4x4 identity { get { return TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1)); } }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 matrix = new Matrix4x4();
			matrix.translation = pos;
			matrix.scale = s;
			return matrix;
		}
	}

	public static class Mathf
	{
		public static float Clamp01(float value)
		{
			return value < 0f ? 0f : value > 1f ? 1f : value;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return max > min ? random.Next(min, max) : min;
		}

		// Both ends can come out: t runs over 0..2^24 inclusive.
		public static float Range(float min, float max)
		{
			float t = random.Next(16777217) / 16777216f;
			return min + (max - min) * t;
		}
	}

	public static class Time
	{
		/// <summary>
		/// A settable field that stays at 1/30 unless the host changes it, unlike Unity, where it
		/// is read-only and measures the last frame.
		/// </summary>
		public static float deltaTime = 1f / 30f;

		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Player.Write(message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture));
		}
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			// Only "Default" maps to 0 and every other name to -1, unlike Unity, which also knows
			// built-in layers such as "UI" and the project's own layers.
			return layerName == "Default" ? 0 : -1;
		}
	}
}
