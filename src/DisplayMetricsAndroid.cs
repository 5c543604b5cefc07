using UnityEngine;

/// <summary>
/// The device's display metrics as Unity reports them; density 1 is 160 dpi.
/// </summary>
public static class DisplayMetricsAndroid
{
	public static int WidthPixels { get { return Screen.width; } }
	public static int HeightPixels { get { return Screen.height; } }
	public static float Density { get { return Screen.dpi / 160f; } }
}
