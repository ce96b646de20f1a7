using UnityEngine;

public static class GameUtil
{
    /// <summary>
    /// Degrees of the direction, in (-180, 180]; (0, 1) gives 90.
    /// </summary>
    public static float Angle(Vector2 direction)
    {
        return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Signed degrees from one direction to the other; counterclockwise is positive.
    /// </summary>
    public static float Angle(Vector2 from, Vector2 to)
    {
        return Mathf.DeltaAngle(Angle(from), Angle(to));
    }

    /// <summary>
    /// "RRGGBB" to an opaque colour.
    /// </summary>
    public static Color HexStringToColor(string hex)
    {
        var value = System.Convert.ToInt32(hex, 16);
        return new Color((value >> 16 & 0xFF) / 255f, (value >> 8 & 0xFF) / 255f, (value & 0xFF) / 255f);
    }
}
