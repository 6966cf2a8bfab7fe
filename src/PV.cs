/*
 * Holds shared vectors and WaitForSeconds objects in static readonly fields, so callers reuse one
 * instance of each instead of making a new one at every use.
 */
using UnityEngine;

/// <summary>
/// Shared values, made once: vectors, and the waits that many coroutines yield at the same time.
/// </summary>
public class PV {
	/// <summary>
	/// These are static readonly struct fields, so they can't be reassigned or have a component set
	/// through them; a caller that stores one in a local gets its own copy.
	/// </summary>
	public static readonly Vector3 FORWARD = new Vector3 (0, 0, 1);
	public static readonly Vector3 UP = new Vector3 (0, 1, 0);
	public static readonly Vector3 DOWN = new Vector3 (0, -1, 0);
	public static readonly Vector3 V_0_0_0 = new Vector3 (0, 0, 0);
	public static readonly Vector3 V_1_1_1 = new Vector3 (1, 1, 1);
	public static readonly Vector3 V_1P3_1P3_1P3 = new Vector3 (1.3f, 1.3f, 1.3f);
	public static readonly Vector3 V_1_P5_1 = new Vector3 (1, 0.5f, 1);
	public static readonly Vector3 V_0_50_0 = new Vector3 (0, 50, 0);
	public static readonly Vector3 V_0_M90_0 = new Vector3 (0, -90, 0);

	public static readonly WaitForSeconds W_P2 = new WaitForSeconds (0.2f);
	public static readonly WaitForSeconds W_P5 = new WaitForSeconds (0.5f);
	public static readonly WaitForSeconds W_1 = new WaitForSeconds (1f);
	public static readonly WaitForSeconds W_1P5 = new WaitForSeconds (1.5f);
}
