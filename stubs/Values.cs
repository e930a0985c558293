// Stand-in for the game engine's value types and math helpers.
namespace UnityEngine;

public struct Vector2
{
	public float x, y;

	public Vector2(float x, float y)
	{
		this.x = x;
		this.y = y;
	}

	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
	public float x, y, z;

	public Vector3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);

	public static float Distance(Vector3 a, Vector3 b)
	{
		var d = a - b;
		return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
	}

	/// <summary>
	/// Prints only x and y with one decimal, while Unity also prints z.
	/// </summary>
	public override string ToString()
	{
		return System.FormattableString.Invariant($"({x:0.0}, {y:0.0})");
	}
}

public struct Quaternion
{
	/// <summary>
	/// All components are zero here; Unity's identity has w equal to one.
	/// </summary>
	public static Quaternion identity => new Quaternion();
}

public struct Bounds
{
	public Vector3 center, size;

	public Bounds(Vector3 center, Vector3 size)
	{
		this.center = center;
		this.size = size;
	}

	public Vector3 min => center - size * 0.5f;
	public Vector3 max => center + size * 0.5f;

	public bool Contains(Vector3 p)
	{
		return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
	}
}

public static class Mathf
{
	public static int Clamp(int value, int min, int max) => System.Math.Clamp(value, min, max);
	public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);
}

public static class Random
{
	static readonly System.Random _random = new System.Random(7);

	public static float value => (float)_random.NextDouble();
	/// <summary>
	/// The maximum is never reached here, while Unity's float Range can return it.
	/// </summary>
	public static float Range(float min, float max) => min + value * (max - min);
	public static int Range(int min, int max) => _random.Next(min, max);
}
