using UnityEngine;

/// <summary>
/// Idle spin: a random kick every 5 to 8 seconds, after a first wait of 2 to 4 seconds, decaying to
/// a stop.
/// </summary>
public class RandomRotate : MonoBehaviour
{
	float rotationSpeed;

	// Start is called before the first frame update
	void Start()
	{
		Invoke("Rotate", Random.Range(2, 5));
	}

	void Rotate()
	{
		rotationSpeed = Random.Range(20, 25);
		Invoke("Rotate", Random.Range(5, 8));
	}

	// Update is called once per frame
	void Update()
	{
		// The speed goes negative while decaying. This guard stops it from turning backwards.
		if (rotationSpeed >= 0)
		{
			// The rotation is per frame, not scaled by deltaTime, so the visible speed depends on
			// frame rate.
			transform.Rotate(0, 0, -rotationSpeed);
		}

		rotationSpeed -= Time.deltaTime * Random.Range(10, 12);
	}
}
