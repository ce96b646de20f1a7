/*
 * Extension methods on Camera that convert points between world and canvas space through viewport
 * coordinates, scaled by the canvas's world size, and give the orthographic view as a rectangle.
 */
using UnityEngine;

public static class CameraExtension
{
	/// <summary>
	/// orthographicSize is the half-height and the width follows the aspect; e.g. size 5, aspect 2 gives
	/// (-10, -5, 20, 10).
	/// </summary>
	public static Rect GetWorldRect (this Camera camera)
	{
		float halfWidth = camera.orthographicSize;
		float halfHeight = camera.orthographicSize;
		if (camera.aspect > 1f)
		{
			halfWidth = halfHeight * camera.aspect;
		}
		else if (camera.aspect < 1f)
		{
			halfWidth = halfHeight * camera.aspect;
		}
		
		return new Rect(
			-halfWidth,
			-halfHeight,	
			halfWidth * 2f,
			halfHeight * 2f);
	}

	public static Vector3 WorldToCanvasPoint (this Camera camera, RectTransform canvas, Vector2 position)
	{
		// Assigning the viewport point back to a Vector2 drops its depth, so the result's z is 0;
		// viewport (0.5, 0.25) on an 800×600 canvas gives (400, 150).
		position = camera.WorldToViewportPoint(position);
		var canvasSize = canvas.GetWorldSize();
		position.x *= canvasSize.x;
		position.y *= canvasSize.y;
		return position;
	}

	public static Vector3 CanvasToWorldPoint (this Camera camera, RectTransform canvas, Vector2 position)
	{
		var canvasSize = canvas.GetWorldSize();
		position.x /= canvasSize.x;
		position.y /= canvasSize.y;
		return camera.ViewportToWorldPoint(position);
	}
}
