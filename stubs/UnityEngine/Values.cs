// Stand-in for the Unity engine, not the engine: the value types that the game's scripts use.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
		public void Normalize()
		{
			float m = magnitude;
			this = m > 1e-5f ? new Vector3(x / m, y / m, z / m) : new Vector3();
		}
		public void Scale(Vector3 v) => this = Scale(this, v);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion { public float x, y, z, w; }

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
		public static Color white => new Color(1f, 1f, 1f);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public enum ScaleMode { ScaleAndCrop }

	/// <summary>
	/// Only three keys, numbered 0 to 2, while Unity's KeyCode has many, with Escape 27 and Mouse0
	/// 323.
	/// </summary>
	public enum KeyCode { R, Escape, Mouse0 }
}
