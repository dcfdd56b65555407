// Stand-in for the game engine's (UnityEngine) value types and maths: vectors, colours, Mathf and Random,
// as the engine documents them, with only the members that the game calls.
using System;

namespace UnityEngine {
	/// <summary>
	/// Vector, colour and maths values for the game's code, worked out with plain float arithmetic;
	/// Random draws every number from one shared System.Random.
	/// </summary>
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }

		/// <summary>
		/// Turns current toward target by at most maxRadiansDelta and moves its length by at most maxMagnitudeDelta.
		/// </summary>
		public static Vector3 RotateTowards (Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) {
			float from = current.magnitude, to = target.magnitude;
			float length = from + Mathf.Clamp(to - from, -maxMagnitudeDelta, maxMagnitudeDelta);
			if (from == 0 || to == 0) {
				Vector3 step = target - current;
				return step.magnitude <= maxMagnitudeDelta ? target : current + step / step.magnitude * maxMagnitudeDelta;
			}
			Vector3 a = current / from, b = target / to;
			float angle = (float)Math.Acos(Mathf.Clamp(a.x * b.x + a.y * b.y + a.z * b.z, -1, 1));
			// Directions are blended linearly and renormalised, so a partial turn is not exactly
			// maxRadiansDelta, unlike Unity's spherical step.
			float t = angle <= maxRadiansDelta ? 1 : maxRadiansDelta / angle;
			Vector3 dir = a * (1 - t) + b * t;
			return dir.magnitude == 0 ? b * length : dir / dir.magnitude * length;
		}

		public override string ToString () { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	public struct Quaternion {
		/// <summary>
		/// Has no fields, so identity carries no rotation, unlike Unity's identity of (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static bool operator == (Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator != (Color x, Color y) { return !(x == y); }
		public override bool Equals (object o) { return o is Color c && c == this; }
		public override int GetHashCode () { return (r, g, b, a).GetHashCode(); }
		public override string ToString () { return string.Format("RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a); }
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp (int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Abs (float f) { return Math.Abs(f); }
		public static float Max (float a, float b) { return Math.Max(a, b); }
		public static float Sin (float f) { return (float)Math.Sin(f); }
		public static float Sign (float f) { return f >= 0 ? 1 : -1; }
		public static int FloorToInt (float f) { return (int)Math.Floor(f); }
		public static float Repeat (float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0, length); }

		public static float DeltaAngle (float current, float target) {
			float delta = Repeat(target - current, 360);
			return delta > 180 ? delta - 360 : delta;
		}
	}

	public static class Random {
		/// <summary>
		/// Starts from the fixed seed 0, so runs repeat unless InitState is called, unlike Unity,
		/// which seeds its generator differently at each start.
		/// </summary>
		static System.Random generator = new System.Random(0);

		public static void InitState (int seed) { generator = new System.Random(seed); }

		/// <summary>
		/// A whole number from min up to, not including, max (min when max is not above it).
		/// </summary>
		public static int Range (int min, int max) { return max <= min ? min : generator.Next(min, max); }

		/// <summary>
		/// A number from min to max, both included.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}
}
