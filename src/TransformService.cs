using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the Actions coroutines for callers that don't own them, on a runner object in the current
/// scene, and calls done(true) when each ends.
/// </summary>
public class TransformService : MonoBehaviour {
	static TransformService runner;

	public static void Zoom (Transform target, Vector3 scale, float duration, Action<bool> done = null) {
		Run (Actions._ZoomTo (target.gameObject, scale, duration, Done (done)));
	}

	public static void Rotate (Transform target, Quaternion rotation, float duration, Action<bool> done = null) {
		Run (Actions._RotateTo (target.gameObject, rotation, duration, Done (done)));
	}

	public static void Fade (ParticleSystem target, float alpha, float duration, Action<bool> done = null) {
		Run (Actions._FadeTo (target, alpha, duration, Done (done)));
	}

	static Action Done (Action<bool> done) {
		return () => {
			if (done != null) {
				done (true);
			}
		};
	}

	/// <summary>
	/// The runner goes with its scene and is made again in the next.
	/// </summary>
	static void Run (IEnumerator routine) {
		if (runner == null) {
			runner = new GameObject ("TransformService").AddComponent<TransformService> ();
		}
		runner.StartCoroutine (routine);
	}
}
