/*
 * Makes a 3D collider act as a button. Update casts a ray on mouse press and on release, and
 * invokes onClick only when both rays hit boxCollider. It also scales the object to 90% while held
 * and back afterwards. Presses are ignored while a notification, update info or interstitial ad is
 * showing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class ButtonSprite : MonoBehaviour {
	public BoxCollider boxCollider;
	public LayerMask layerMask;
	public UnityEvent onClick;

	bool rayCasted;
	Camera cam;
	RaycastHit hit;
	bool isHovered;
	bool isRelease;
	Vector3 localScale;

	// Use this for initialization
	void Start () {
		cam = Camera.main;
		localScale = transform.localScale;
	}

	void OnDisable () {
		// Stops any running zoom when the object is disabled.
		StopAllCoroutines ();
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			if (Notification.isOpened || NewUpdateInfo.isOpen || CrossPromotion.IsShowingInterstitialAd ()) {
				rayCasted = false;
				return;
			}
			rayCasted = true;
			// The ray starts at the mouse's world point and runs 100 units along the object's
			// forward; ~layerMask skips the layers in layerMask.
			Physics.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), transform.forward, out hit, 100, ~layerMask);
			if (hit.collider != null && hit.collider == boxCollider) {
				isHovered = true;
				isRelease = false;
			}
		} else if (Input.GetMouseButtonUp (0)) {
			// A release counts only if its press was accepted.
			if (!rayCasted) 
				return;
			Physics.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), transform.forward, out hit, 100, ~layerMask);
			if (hit.collider != null && hit.collider == boxCollider) {
				isHovered = false;
				isRelease = true;
				onClick.Invoke ();
			}
		}

		if (isHovered) {
			// hit changes only on press or release, so a release off the button ends the hover
			// here and starts the grow-back.
			if (hit.collider != boxCollider) {
				isHovered = false;
				isRelease = true;
			}
			// A new ZoomTo starts on every frame while this state holds.
			StartCoroutine(ZoomTo(this.gameObject, new Vector3(localScale.x * 0.9f, localScale.y * 0.9f, localScale.z), 0.1f));
		}
		else if (isRelease && this.gameObject.activeSelf) {
			StartCoroutine(ZoomTo(this.gameObject, localScale, 0.1f));
		}
	}

	IEnumerator ZoomTo(GameObject gameObject, Vector3 scale, float duration) {
		Vector3 startScale = gameObject.transform.localScale;
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime / duration;
			gameObject.transform.localScale = Vector3.Lerp (startScale, scale, t);
			yield return null;
		}
	}
}
