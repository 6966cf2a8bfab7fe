using UnityEngine;

public class Billboard : MonoBehaviour {
	// Update is called once per frame
	void Update () {
		// Faces the camera every frame, with PV.DOWN as the up hint.
		transform.LookAt (Camera.main.transform.position, PV.DOWN);
	}
}
