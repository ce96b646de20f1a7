/*
 * Extension methods on Rect that grow a rectangle per side or scale it about its centre, either
 * returning a copy or changing the caller's value through a ref receiver, and pick random points
 * inside it or on its border.
 */
using UnityEngine;

public static class RectExtension
{
	public static Rect GetZoomed (this Rect rect, float size)
	{
		return rect.GetZoomed(size, size, size, size);
	}

	public static Rect GetZoomed (this Rect rect, float left, float bottom)
	{
		return rect.GetZoomed(left, bottom, left, bottom);
	}

	/// <summary>
	/// Each side moves outward by its own amount and negative values pull it in; (0, 0, 10, 10)
	/// zoomed by 1 becomes (-1, -1, 12, 12).
	/// </summary>
	public static Rect GetZoomed (this Rect rect, float left, float bottom, float right, float top)
	{
		return new Rect(
			rect.x - left,
			rect.y - bottom,
			rect.width + left + right,
			rect.height + bottom + top);
	}

	public static void Zoom (this ref Rect rect, float size)
	{
		rect.Zoom(size, size, size, size);
	}

	public static void Zoom (this ref Rect rect, float left, float bottom)
	{
		rect.Zoom(left, bottom, left, bottom);
	}

	public static void Zoom (this ref Rect rect, float left, float bottom, float right, float top)
	{
		rect.x -= left;
		rect.y -= bottom;
		rect.width += left + right;
		rect.height += bottom + top;
	}

	public static Rect GetScaled (this Rect rect, float scale)
	{
		return rect.GetScaled(scale, scale);
	}

	public static Rect GetScaled (this Rect rect, float scaleX, float scaleY)
	{
		var w = rect.width * scaleX;
		var h = rect.height * scaleY;
		// The centre stays fixed: (0, 0, 10, 4) scaled by 2 keeps centre (5, 2) and becomes (-5,
		// -2, 20, 8).
		var x = rect.center.x - w * 0.5f;
		var y = rect.center.y - h * 0.5f;
		return new Rect(x, y, w, h);
	}

	public static void Scale (this ref Rect rect, float scale)
	{
		rect.Scale(scale, scale);
	}

	public static void Scale (this ref Rect rect, float scaleX, float scaleY)
	{
		var w = rect.width * scaleX;
		var h = rect.height * scaleY;
		var x = rect.center.x - w * 0.5f;
		var y = rect.center.y - h * 0.5f;

		rect.width = w;
		rect.height = h;
		rect.x = x;
		rect.y = y;
	}

	/// <summary>
	/// Create a random position in a rect.
	/// </summary>
	public static Vector2 RandomPosition (this Rect rect)
	{
		return new Vector2(Random.Range(rect.xMin, rect.xMax), Random.Range(rect.yMin, rect.yMax));
	}

	/// <summary>
	/// Create a random position on edge in a rect.
	/// </summary>
	public static Vector2 RandomPositionOnEdge (this Rect rect)
	{
		var p = rect.RandomPosition();
		// The integer Range excludes 4, so one of four edges is picked, and fixing one coordinate
		// of the interior point moves it onto that edge.
		switch(Random.Range(0, 4)) {
			case 0:
				p.x = rect.xMax;
				break;
			case 1:
				p.y = rect.yMax;
				break;
			case 2:
				p.x = rect.xMin;
				break;
			case 3:
				p.y = rect.yMin;
				break;
		}

		return p;
	}
}
