/*
 * Stand-in for the engine's maths types (not the engine): only what the game's scripts use.
 */
namespace UnityEngine {

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator *(Vector3 v, float s) { return new Vector3(v.x * s, v.y * s, v.z * s); }
	}

	// Rotations are left out: the scripts only use the identity.
	public struct Quaternion { public static Quaternion identity; }

	public struct Matrix4x4 {
		float[] m;

		public static Matrix4x4 identity {
			get { Matrix4x4 i = new Matrix4x4(); i.SetTRS(Vector3.zero, Quaternion.identity, Vector3.one); return i; }
		}

		public float this[int row, int column] { get { return m[row * 4 + column]; } }

		public void SetTRS(Vector3 pos, Quaternion q, Vector3 s) {
			m = new float[] { s.x, 0, 0, pos.x, 0, s.y, 0, pos.y, 0, 0, s.z, pos.z, 0, 0, 0, 1 };
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
			Matrix4x4 r = new Matrix4x4 { m = new float[16] };
			for (int i = 0; i < 16; i++)
				for (int k = 0; k < 4; k++)
					r.m[i] += a.m[i / 4 * 4 + k] * b.m[k * 4 + i % 4];
			return r;
		}
	}

	public struct Bounds { public Vector3 size; }
	public struct Plane { }

	// Nothing is laid out, so a rectangle keeps nothing.
	public struct Rect {
		public Rect(float x, float y, float width, float height) { }
	}

	public record struct Color(float r, float g, float b, float a) {
		public static Color black { get { return new Color(0, 0, 0, 1); } }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}
}
