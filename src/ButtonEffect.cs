/*
 * Gives a UI Button a press effect: it shrinks to 90% of its starting scale in 0.1 s on pointer
 * down and grows back on release. Timing uses the base class's deltaTime instead of
 * Time.deltaTime.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using Util;
public class ButtonEffect : TimeScaleIndependentUpdate, IPointerDownHandler, IPointerUpHandler {
	Vector3 localScale;
	Animator animator;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
		// The Button's own transition is switched off, so scaling is the only visual feedback.
		GetComponent<UnityEngine.UI.Button> ().transition = UnityEngine.UI.Selectable.Transition.None;
		localScale = transform.localScale;
	}

	protected override void Update () {
		base.Update ();
	}

	public void OnPointerDown(PointerEventData eventData){
		// If there is an Animator, it is paused while the button is held and enabled again on
		// release.
		if (animator != null) {
			animator.enabled = false;
		}
		StartCoroutine (ZoomTo (this.gameObject, new Vector3 (localScale.x * 0.9f, localScale.y * 0.9f, localScale.z), 0.1f));
	}

	public void OnPointerUp(PointerEventData eventData){
		if (animator != null) {
			animator.enabled = true;
		}
		StartCoroutine (ZoomTo (this.gameObject, localScale, 0.1f));
	}

	IEnumerator ZoomTo(GameObject gameObject, Vector3 scale, float duration) {
		Vector3 startScale = gameObject.transform.localScale;
		float t = 0f;
		while (t < 1f) {
			t += deltaTime / duration;
			gameObject.transform.localScale = Vector3.Lerp (startScale, scale, t);
			yield return null;
		}
	}
}
