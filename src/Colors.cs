/*
 * Builds Unity colors from channels given in the 0–255 range; Alpha keeps the RGB and sets alpha,
 * e.g. 128 gives about 0.5.
 */
using UnityEngine;

public class Colors : MonoBehaviour {
	public static Color RGBA(float r, float g, float b, float a)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	public static Color RGB(float r, float g, float b)
	{
		return new Color(r / 255f, g / 255f, b / 255f, 1f);
	}

	public static Color Alpha(Color color, float a)
	{
		return new Color(color.r, color.g, color.b, a / 255f);
	}
}
