/*
 * Vector helpers: a rotation about the origin and a scale of x and y alone.
 */
using UnityEngine;

public static class VectorExtension
{
	/// <summary>
	/// Rotates counterclockwise by degrees; e.g. (1, 0) by 90 gives (0, 1).
	/// </summary>
	public static Vector2 RotateBy (this Vector2 vector, float degrees)
	{
		var radians = degrees * Mathf.Deg2Rad;
		var cos = Mathf.Cos(radians);
		var sin = Mathf.Sin(radians);
		return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
	}

	/// <summary>
	/// Keeps z; e.g. (2, 3, 4) with 2 and 0.5 gives (4, 1.5, 4).
	/// </summary>
	public static Vector3 ScaleXY (this Vector3 vector, float x, float y)
	{
		return new Vector3(vector.x * x, vector.y * y, vector.z);
	}
}
