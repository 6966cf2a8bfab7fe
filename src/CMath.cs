/*
 * Math helpers: a signed angle whose sign comes from the y of the cross product, and two
 * percentage forms, e.g. 3 of 12 gives 25.
 */
using UnityEngine;

public class CMath {
	public static float GetAngle(Vector3 from, Vector3 to) {
		float angle = Vector3.Angle (from, to);
		// From (0,0,1) to (1,0,0) the cross product's y is 1, so the result is +90.
		if (Vector3.Cross (from, to).y < 0)
			angle = -angle;
		return angle;
	}

	public static float GetPercentage(float number) {
		return (100f / number);
	}

	public static float GetPercentage(int value, int percentageValue) {
		return (((float) value / percentageValue) * 100f);
	}
}
