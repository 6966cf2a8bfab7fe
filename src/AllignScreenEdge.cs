/*
 * Once, at Start, moves the object to the world point under the middle of the chosen screen edge,
 * using the main camera; only the matching branch runs.
 */
using UnityEngine;

public class AllignScreenEdge : MonoBehaviour {
	public enum ScreenEdge {Left, Right, Bottom, Top}; 
	public ScreenEdge se;

	void Start() {
		if (se == ScreenEdge.Left) {
			Vector3 newPosition = Camera.main.ScreenToWorldPoint (new Vector3 (0, Screen.height * 0.5f, 0));
			// Left and Right keep the object's current height, while Bottom and Top take the whole
			// converted point.
			newPosition.y = transform.position.y;
			transform.position = newPosition;
			return;
		}
		if (se == ScreenEdge.Right) {
			Vector3 newPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height * 0.5f, 0));
			newPosition.y = transform.position.y;
			transform.position = newPosition;
			return;
		}
		if (se == ScreenEdge.Bottom) {
			Vector3 newPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * 0.5f, 0, 0));
			transform.position = newPosition;
			return;
		}
		if (se == ScreenEdge.Top) {
			Vector3 newPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * 0.5f, Screen.height, 0));
			transform.position = newPosition;
			return;
		}
	}

}
