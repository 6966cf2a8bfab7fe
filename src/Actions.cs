/*
 * Static coroutine helpers that animate position, scale, rotation, alpha and color over a set
 * duration, and shake an object with noise; a MonoBehaviour runs them with StartCoroutine. Most
 * helpers keep a progress value t that starts at 0, add frame time divided by the duration on each
 * frame, yield once per frame, and call an optional callback at the end. While-loop versions
 * advance t before applying it, so on the last frame the clamped Lerp lands on the target.
 * For-loop versions set the final value after the loop. Because Time.deltaTime follows
 * Time.timeScale, most of these animations freeze while timeScale is 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Util;

public class Actions : MonoBehaviour {
	/// <summary>
	/// Adds Time.fixedDeltaTime on each yielded frame instead of real frame time, so the move lasts
	/// duration/fixedDeltaTime frames; with 0.02 and a duration of 1 it takes 50 frames at any
	/// frame rate.
	/// </summary>
	public static IEnumerator _MoveWithFixedTime(GameObject gameObject, Vector3 position, float duration, Action callBack = null) {
		Vector3 startPosition = gameObject.transform.localPosition;
		float t = 0f;
		while (t < 1f) {
			t += Time.fixedDeltaTime / duration;
			gameObject.transform.localPosition = Vector3.Lerp (startPosition, position, t);
			yield return null;
		}
		if (callBack != null) {
			callBack ();
		}
	}

	/// <summary>
	/// Example: with a duration of 0.5 and deltaTime of 0.1, t rises by 0.2 per frame, and the
	/// fifth frame sets the object exactly at position.
	/// </summary>
	public static IEnumerator _Move(GameObject gameObject, Vector3 position, float duration, Action callBack = null) {
		Vector3 startPosition = gameObject.transform.localPosition;
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime / duration;
			gameObject.transform.localPosition = Vector3.Lerp (startPosition, position, t);
			yield return null;
		}
		if (callBack != null) {
			callBack ();
		}
	}

	/// <summary>
	/// Moves the body through MovePosition instead of setting the transform, so physics carries the
	/// move; the start point is read once from the transform.
	/// </summary>
	public static IEnumerator _MoveRigidBody(Rigidbody rb, Vector3 position, float duration, Action callBack = null) {
		Vector3 startPosition = rb.transform.localPosition;
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime / duration;
			rb.MovePosition(Vector3.Lerp (startPosition, position, t));
			yield return null;
		}
		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _FadeTo(GameObject obj, float aValue, float aTime, Action callBack = null) {
		// The object needs a SpriteRenderer. Its starting RGB is kept, and only alpha moves from
		// its starting value toward aValue.
		Color c = obj.GetComponent<SpriteRenderer> ().color;
		float alpha = obj.GetComponent<SpriteRenderer> ().color.a;
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime / aTime;
			Color newColor = new Color (c.r, c.g, c.b, Mathf.Lerp (alpha, aValue, t));
			obj.GetComponent<SpriteRenderer> ().color = newColor;
			yield return null;
		}
		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _FadeTo(ParticleSystem obj, float aValue, float aTime, Action callBack = null) {
		float alpha = obj.startColor.a;
		for (float t = 0f; t < 1f; t += Time.deltaTime / aTime) {
			// Red, green and blue are set to 1, so any start-color tint is replaced by white.
			obj.startColor = new Color (1, 1, 1, Mathf.Lerp (alpha, aValue, t));
			yield return null;
		}
		// The loop stops before t reaches 1 is applied, so the exact target alpha is set here.
		obj.startColor = new Color (1, 1, 1, aValue);
		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _FadeTo(Text text, float aValue, float duration, Action callBack = null) {
		float alpha = text.color.a;
		for (float t = 0f; t < 1f; t += Time.deltaTime / duration) {
			// RGB is read again from the text on each frame, so a color change made elsewhere
			// during the fade keeps its hue.
			text.color = new Color (text.color.r, text.color.g, text.color.b, Mathf.Lerp (alpha, aValue, t));
			yield return null;
		}
		text.color = new Color (text.color.r, text.color.g, text.color.b, aValue);
		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _FadeTo(TextMesh text, float aValue, float duration, Action callBack = null) {
		float alpha = text.color.a;
		for (float t = 0f; t < 1f; t += Time.deltaTime / duration) {
			text.color = new Color (text.color.r, text.color.g, text.color.b, Mathf.Lerp (alpha, aValue, t));
			yield return null;
		}
		text.color = new Color (text.color.r, text.color.g, text.color.b, aValue);
		if (callBack != null) {
			callBack ();
		}
	}

	/// <summary>
	/// Has no callback; it lerps between two copies of the color that differ only in alpha.
	/// </summary>
	public static IEnumerator _FadeTo(Image image, float aValue, float duration) {
		Color currentColor = image.color;
		Color targetColor = currentColor;
		targetColor.a = aValue;
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime / duration;
			image.color = Color.Lerp (currentColor, targetColor, t);
			yield return null;
		}
	}

	/// <summary>
	/// Color is a value, so each step is handed to setColor.
	/// </summary>
	public static IEnumerator _FadeTo(Color color, float aValue, float duration, Action<Color> setColor, Action callBack = null) {
		// Alpha is captured once, so the start of the lerp stays fixed even though color is
		// overwritten on each step.
		float alpha = color.a;
		for (float t = 0f; t < 1f; t += Time.deltaTime / duration) {
			color = new Color (color.r, color.g, color.b, Mathf.Lerp (alpha, aValue, t));
			setColor (color);
			yield return null;
		}
		setColor (new Color (color.r, color.g, color.b, aValue));
		if (callBack != null) {
			callBack ();
		}
	}
		
	public static IEnumerator _ZoomTo(GameObject gameObject, Vector3 scale, float duration, Action callBack = null) {
		Vector3 startScale = gameObject.transform.localScale;
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime / duration;
			gameObject.transform.localScale = Vector3.Lerp (startScale, scale, t);
			yield return null;
		}
		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _ChangeColor(Image g, Color targetColor, float duration, Action callBack = null) {
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime / duration;
			// Each frame lerps from the current color, not the starting one, so the change is
			// front-loaded; when t reaches 1 the color lands exactly on targetColor.
			g.color = Color.Lerp (g.color, targetColor, t);
			yield return null;
		}
		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _ChangeColor(GameObject obj, Color targetColor, float aTime, Action callBack = null) {
		for (float t = 0f; t < 1f; t += Time.deltaTime / aTime) {
			obj.GetComponent<SpriteRenderer> ().color = Color.Lerp (obj.GetComponent<SpriteRenderer> ().color, targetColor, t);
			yield return null;
		}
		// Sets the exact target, because the loop body never runs with t at 1.
		obj.GetComponent<SpriteRenderer> ().color = targetColor;
		if (callBack != null) {
			callBack ();
		}
	}

	/// <summary>
	/// Meant to be called once per frame. Each call covers deltaTime*8 of the remaining turn, about
	/// 0.13 at 60 fps. Zeroing x and y keeps only the z and w parts of the look rotation.
	/// </summary>
	public static void RotateAgainstTarget(GameObject obj, GameObject target) {
		var rot = Quaternion.LookRotation (target.transform.position - obj.transform.position, PV.FORWARD);
		rot.x = 0f;
		rot.y = 0f;
		obj.transform.rotation = Quaternion.Slerp(obj.transform.rotation, rot, Time.deltaTime * 8f);
	}

	public static IEnumerator _RotateTo(GameObject obj, Vector3 target, float duration, Action callBack = null) {
		Quaternion startRotation = obj.transform.rotation;
		// The Euler angles give an absolute rotation and do not offset the current one.
		Quaternion targetRotation =	Quaternion.Euler (target);
		float t = 0f;
		while (t < 1) {
			t += Time.deltaTime / duration;
			obj.transform.rotation = Quaternion.Slerp (startRotation, targetRotation, t);
			yield return null;
		}
		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _RotateTo(GameObject obj, Quaternion target, float duration, Action callBack = null) {
		Quaternion startRotation = obj.transform.rotation;
		Quaternion targetRotation =	target;
		float t = 0f;
		while (t < 1) {
			t += Time.deltaTime / duration;
			obj.transform.rotation = Quaternion.Slerp (startRotation, targetRotation, t);
			yield return null;
		}
		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _RotateBy(GameObject obj, Vector3 target, float duration, Action callBack = null) {
		Quaternion startRotation = obj.transform.rotation;
		// Multiplying on the right applies the turn about the object's own axes.
		Quaternion targetRotation =	startRotation * Quaternion.Euler (target);
		float t = 0f;
		while (t < 1) {
			t += Time.deltaTime / duration;
			obj.transform.rotation = Quaternion.Slerp (startRotation, targetRotation, t);
			yield return null;
		}
		if (callBack != null) {
			callBack ();
		}
	}

	/// <summary>
	/// Never ends, so the caller must stop it or disable its owner. Yielding true waits one frame,
	/// like null. Speed is in degrees per second.
	/// </summary>
	public static IEnumerator _RotateAlways(GameObject g, Vector3 rotateDirection, float speed) {
		while (true) {
			g.transform.Rotate (rotateDirection, speed * Time.deltaTime);
			yield return true;
		}
	}

	public static IEnumerator _DoShake(GameObject g, float duration, float magnitude, float shakingSpeed, Action callBack = null) {
		float elapsed = 0f;

		Vector3 originalCamPos = g.transform.localPosition;

		// A random offset makes each shake sample a different stretch of noise.
		float randomStart = UnityEngine.Random.Range (-1000.0f, 1000.0f);

		while (elapsed < duration) {

			elapsed += Time.deltaTime;          

			float percentComplete = elapsed / duration;
			// Gives full strength for the first half, then fades to zero in a straight line; at
			// 75% progress the damper is 1 - 0.5 = 0.5.
			float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

			// map noise to [-1, 1]
			float alpha = randomStart + shakingSpeed * percentComplete;
			float x = Noise.GetNoise(alpha, 0.0, 0.0) * 2.0f - 1.0f;
			float y = Noise.GetNoise(0.0, alpha, 0.0) * 2.0f - 1.0f;

			x *= magnitude * damper;
			y *= magnitude * damper;

			// x and y replace the position instead of adding to it, so the object shakes around
			// the local origin and only z is kept.
			g.transform.localPosition = new Vector3(x, y, originalCamPos.z);

			yield return null;
		}

		// Restores the position, then waits one more frame before the callback.
		g.transform.localPosition = originalCamPos;
		yield return null;
		if (callBack != null) {
			callBack ();
		}
	}
}
