using UnityEngine;

public class Colors : MonoBehaviour
{
    /// <summary>
    /// All arguments are on a 0 to 255 scale, including alpha. Example: RGB(255, 128, 0, 255) gives
    /// (1, 0.502, 0, 1).
    /// </summary>
    public static Color RGB (float r, float g, float b, float a)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }    

    public static Color RGB (float r, float g, float b)
    {
        return new Color(r / 255f, g / 255f, b / 255f);
    }    

    public static Color Alpha(Color color, float a)
    {
        return new Color(color.r, color.g, color.b, a / 255f);
    }
}

/// <summary>
/// Colors.Alpha as an extension on Color, on the same 0 to 255 alpha scale.
/// </summary>
public static class ColorExtensions
{
    public static Color Alpha(this Color color, float a)
    {
        return Colors.Alpha(color, a);
    }
}
