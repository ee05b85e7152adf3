// Stand-in for the game engine's maths types: Vector3, Quaternion (kept as Euler angles, enough
// for turns about one axis), Color, Mathf and Random (a seeded generator: one seed, one sequence).

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3 (float x, float y) : this (x, y, 0)
		{
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }

		public static Vector3 Scale (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			// t is not clamped here, so a=0, b=10, t=1.5 gives 15, whereas Unity's Vector3.Lerp
			// clamps t to [0, 1].
			return a + (b - a) * t;
		}

		public override string ToString ()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion
	{
		float x, y, z;

		public static Quaternion Euler (float x, float y, float z)
		{
			return new Quaternion { x = x, y = y, z = z };
		}

		public static Quaternion Euler (Vector3 e)
		{
			return Euler (e.x, e.y, e.z);
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return Euler (-q.x, -q.y, -q.z);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return Euler (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		/// <summary>Each angle read back in [0, 360).</summary>
		public Vector3 eulerAngles { get { return new Vector3 (Wrap (x), Wrap (y), Wrap (z)); } }

		static float Wrap (float a)
		{
			a %= 360f;
			return a < 0 ? a + 360f : a;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f, 1); } }
	}

	public static class Mathf
	{
		public static int Abs (int v) { return System.Math.Abs (v); }
		public static float Abs (float v) { return System.Math.Abs (v); }
		public static float Clamp01 (float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
		public static int RoundToInt (float v) { return (int)System.Math.Round (v); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();

		public static int seed {
			// A seed gives System.Random's sequence, not the numbers Unity's generator gives for
			// that seed.
			set { generator = new System.Random (value); }
		}

		/// <summary>From min up to, not including, max.</summary>
		public static int Range (int min, int max)
		{
			return max <= min ? min : generator.Next (min, max);
		}
	}
}
