/*
 * Extension methods on RectTransform that give its size in world units and its screen-space
 * rectangle with a top-left origin.
 */
using UnityEngine;

public static class RectTransformExtension
{
	public static Vector2 GetWorldSize (this RectTransform rectTransform)
	{
		return new Vector2(rectTransform.sizeDelta.x * rectTransform.lossyScale.x, rectTransform.sizeDelta.y * rectTransform.lossyScale.y);
	}

	public static Rect GetScreenRect (this RectTransform rectTransform, Canvas canvas = null)
	{
		if (canvas == null)
		{
			canvas = rectTransform.GetComponentInParent<Canvas>();
		}

		var corners = new Vector3[4];
		var screenPoints = new Vector3[2];
		rectTransform.GetWorldCorners(corners);

		// Camera and world-space canvases project through the canvas camera, while overlay
		// canvases pass null, which maps world points straight to screen coordinates.
		if (canvas.renderMode == RenderMode.ScreenSpaceCamera || canvas.renderMode == RenderMode.WorldSpace)
		{
			screenPoints[0] = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, corners[1]);
			screenPoints[1] = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, corners[3]);
		}
		else
		{
			screenPoints[0] = RectTransformUtility.WorldToScreenPoint(null, corners[1]);
			screenPoints[1] = RectTransformUtility.WorldToScreenPoint(null, corners[3]);
		}

		// Corners 1 and 3 are top-left and bottom-right; flipping y against Screen.height gives a
		// top-down origin, so the size comes out positive.
		screenPoints[0].y = Screen.height - screenPoints[0].y;
		screenPoints[1].y = Screen.height - screenPoints[1].y;

		return new Rect(screenPoints[0], screenPoints[1] - screenPoints[0]);
	}
}
