/*
 * Tests pin down, with concrete numbers, how rectangles are grown and scaled, how camera world
 * space, canvas space and screen space map onto each other, and how angles are normalized.
 */
using UnityEngine;
using Xunit;

public class HelperTests
{
    [Fact]
    public void RectExtensionZoomsAndScalesAsDocumented()
    {
        var rect = new Rect(0, 0, 10, 10);
        // (0,0,10,10) becomes (-1,-2,14,16): x and y move out by 1 and 2, width gains 1+3, height
        // gains 2+4.
        Assert.Equal(new Rect(-1, -2, 14, 16), rect.GetZoomed(1, 2, 3, 4));
        // Scaling by 2 keeps the centre at (5,5), so the 20 by 20 result starts at -5.
        Assert.Equal(new Rect(-5, -5, 20, 20), rect.GetScaled(2));
        rect.Zoom(1, 2, 3, 4);
        Assert.Equal(new Rect(-1, -2, 14, 16), rect);
        // Zoom changed rect in place, so it is rebuilt before Scale is checked.
        rect = new Rect(0, 0, 10, 10);
        rect.Scale(2);
        Assert.Equal(new Rect(-5, -5, 20, 20), rect);
    }

    [Fact]
    public void CameraAndRectTransformExtensionsMapWorldCanvasAndScreen()
    {
        Host.Reset();
        var camera = new GameObject("Camera", typeof(Camera)).GetComponent<Camera>();
        camera.aspect = 2;
        Assert.Equal(new Rect(-10, -5, 20, 10), camera.GetWorldRect());
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        var rectTransform = (RectTransform)canvas.transform;
        rectTransform.sizeDelta = new Vector2(800, 600);
        // The world origin lands at the 800 by 600 canvas's centre; the next line checks the
        // inverse.
        Assert.Equal(new Vector3(400, 300, 0), camera.WorldToCanvasPoint(rectTransform, Vector2.zero));
        Assert.Equal(new Vector3(0, 0, 0), camera.CanvasToWorldPoint(rectTransform, new Vector2(400, 300)));
        rectTransform.localPosition = new Vector3(400, 300, 0);
        // The y value is flipped against Screen.height.
        Assert.Equal(new Rect(0, Screen.height - 600, 800, 600), rectTransform.GetScreenRect());
    }

    [Fact]
    public void EzUtilNormalizesAnglesIntoTheHalfOpenRange()
    {
        Assert.Equal(180, EzUtil.NormalizeAngle(540));
        // -180 becomes 180, so the range excludes -180 and includes 180.
        Assert.Equal(180, EzUtil.NormalizeAngle(-180));
        Assert.Equal(-170, EzUtil.NormalizeAngle(190));
        // Both angle arguments are 90, leaving one direction, so radius 2 gives (0,2) to four
        // decimals.
        Assert.Equal(0, EzUtil.RandomPositionOnArc(2, 90, 90).x, 4);
        Assert.Equal(2, EzUtil.RandomPositionOnArc(2, 90, 90).y, 4);
    }
}
