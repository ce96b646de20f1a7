using UnityEngine;

/// <summary>
/// Utility functions for 2D development.
/// </summary>
public static class EzUtil
{
	/// <summary>
	/// Normalizes the angle to (-180, 180].
	/// </summary>
	public static float NormalizeAngle (float angle)
	{
		// Each pass removes one full turn; e.g. 540 becomes 180, and -180 becomes 180.
		while (angle > 180f)
		{
			angle -= 360f;
		}

		while (angle <= -180f)
		{
			angle += 360f;
		}

		return angle;
	}

	/// <summary>
	/// Gets a random position on an arc on 2D space.
	/// </summary>
	public static Vector2 RandomPositionOnArc (float radius, float startAngle = 0f, float endAngle = 360f)
	{
		var radian = Random.Range(startAngle, endAngle);
		return (Vector2.right * radius).RotateBy(radian);
	}

	/// <summary>
	/// Gets a random position on a sector on 2D space.
	/// </summary>
	public static Vector2 RandomPositionInSector (float maxRadius, float minRadius = 0f, float startAngle = 0f, float endAngle = 360f)
	{
		// Radius is drawn uniformly, so points gather toward the centre rather than spreading
		// evenly by area.
		var radius = Random.Range(minRadius, maxRadius);
		var rotation = Random.Range(startAngle, endAngle);
		return (Vector2.right * radius).RotateBy(rotation);
	}
}
