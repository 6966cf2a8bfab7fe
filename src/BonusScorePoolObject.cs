/*
 * Holds a pooled UI element's rect and image references, plus an isActive flag that callers set
 * and read apart from the GameObject's own active state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusScorePoolObject : MonoBehaviour {
	public RectTransform rect;
	public Image image;
	public bool isActive;

	Vector2 hiddenPosition = new Vector2(1000, 0);

	private void Reset () {
		rect = GetComponent<RectTransform> ();
		image = GetComponentInChildren<Image> ();
	}

	public bool IsActive () {
		return isActive;
	}

	public void SetActive (bool value) {
		isActive = value;
	}
}
