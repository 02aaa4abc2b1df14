// Stand-in for Unity's engine (UnityEngine) and the game's RWCustom helpers: only what the mod calls.
using System;

namespace UnityEngine
{
	public class MonoBehaviour { }

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public float magnitude => MathF.Sqrt(x * x + y * y);

		public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		public static float Min(float a, float b) => MathF.Min(a, b);
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public static class Random
	{
		/// <summary>
		/// Gives a value in [0, 1) from the shared System.Random, unlike Unity, whose Random.value
		/// can also return 1 and follows Random.InitState seeding.
		/// </summary>
		public static float value => System.Random.Shared.NextSingle();
	}
}

namespace RWCustom
{
	using UnityEngine;

	public static class Custom
	{
		public static Vector2 DegToVec(float degrees) => new(MathF.Sin(degrees * MathF.PI / 180f), MathF.Cos(degrees * MathF.PI / 180f));
		public static Vector2 DirVec(Vector2 from, Vector2 to) => (to - from) * (1f / (to - from).magnitude);
	}
}
