// Stand-in for Unity's Mathf and Random (UnityEngine): float math helpers, and a deterministic seeded random source.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = 3.14159274f;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static readonly float Epsilon = float.Epsilon;

		public static float Pow(float f, float p) { return MathF.Pow(f, p); }

		public static float Abs(float f) { return MathF.Abs(f); }
		public static int Abs(int v) { return Math.Abs(v); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		// Unity returns 1 for zero.
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Floor(float f) { return MathF.Floor(f); }
		public static int FloorToInt(float f) { return (int)MathF.Floor(f); }

		public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
		public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
		public static float Clamp01(float value) { return value < 0f ? 0f : (value > 1f ? 1f : value); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		// Like Lerp, but goes the short way round when the angles wrap at 360 degrees.
		public static float LerpAngle(float a, float b, float t) { return a + DeltaAngle(a, b) * Clamp01(t); }

		// Shortest difference between two angles in degrees, in [-180, 180].
		public static float DeltaAngle(float current, float target)
		{
			float d = Repeat(target - current, 360f);
			return d > 180f ? d - 360f : d;
		}

		// Loops t so it is never larger than length and never smaller than 0.
		public static float Repeat(float t, float length) { return Clamp(t - MathF.Floor(t / length) * length, 0f, length); }

		// Interpolates with smoothing at the limits (Hermite), t clamped to [0, 1].
		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
		}
		// Critically damped spring towards target, reaching it in about smoothTime; speed limited to maxSpeed; no overshoot.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			float maxChange = maxSpeed * MathF.Max(0.0001f, smoothTime);
			float limitedTarget = current - Clamp(current - target, -maxChange, maxChange);
			return SmoothDampStep(current, limitedTarget, target, ref currentVelocity, smoothTime, deltaTime);
		}

		// One step of the spring (shared with Vector3.SmoothDamp); the spring's exponential is approximated by a cubic.
		internal static float SmoothDampStep(float current, float limitedTarget, float target, ref float velocity, float smoothTime, float deltaTime)
		{
			smoothTime = MathF.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float k = omega * deltaTime;
			float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			float change = current - limitedTarget;
			float temp = (velocity + omega * change) * deltaTime;
			velocity = (velocity - omega * temp) * decay;
			float output = limitedTarget + (change + temp) * decay;
			if ((target - current > 0f) == (output > target))
			{
				output = target;
				velocity = 0f;
			}
			return output;
		}
	}

	// Deterministic: the same sequence on every run and after every host reset (seed 0).
	public static class Random
	{
		static System.Random rng = new System.Random(0);
		internal static void Reset() { rng = new System.Random(0); }

		// A float in [0, 1], both ends included.
		public static float value { get { return rng.Next(0, 16777217) / 16777216f; } }

		// Both ends included; swapped when min > max.
		public static float Range(float min, float max)
		{
			if (min > max) { float t = min; min = max; max = t; }
			return min + (max - min) * value;
		}

		// min included, max excluded; min when they are equal; swapped when min > max.
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min > max) { int t = min; min = max; max = t; }
			return (int)rng.NextInt64(min, max);
		}
	}
}
