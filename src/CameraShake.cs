using UnityEngine;

/// <summary>
/// Lives on the camera's parent at the origin and shakes it, camera and all, on a wrong tap.
/// </summary>
public class CameraShake : MonoBehaviour {
	public static CameraShake Instance;

	public float duration = 0.5f;
	public float magnitude = 0.1f;
	public float speed = 10f;

	void Awake () {
		if (Instance == null) {
			Instance = this;
		}
	}

	public void ShakeCamera () {
		StartCoroutine (Actions._DoShake (gameObject, duration, magnitude, speed));
	}
}
