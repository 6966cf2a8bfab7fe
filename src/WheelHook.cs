/*
 * Reads the wheel segment under the hook. While the wheel spins, each newly entered segment tilts
 * the hook and plays a tick; once FortuneWheel reports the wheel stopped, the segment still in
 * contact is taken as the result.
 */
using DG.Tweening;
using UnityEngine;

public class WheelHook : MonoBehaviour
{
	void OnTriggerStay2D(Collider2D colliderInfo)
	{
		if (FortuneWheel.Instance.isToCheckWheel)
		{
			// Both flags are cleared first, so only one overlapping segment produces a result.
			FortuneWheel.Instance.isStartedRotating = false;
			FortuneWheel.Instance.isToCheckWheel = false;

			WheelPart part = colliderInfo.gameObject.GetComponent<WheelPart>();

			if (part != null)
			{
				FortuneWheel.Instance.ChangePartColor(part);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D colliderInfo)
	{
		if (colliderInfo.gameObject.layer == Layers.WHEEL &&
			FortuneWheel.Instance.isStartedRotating && FortuneWheel.Instance.lastCollidedPart != colliderInfo.gameObject)
		{
			FortuneWheel.Instance.lastCollidedPart = colliderInfo.gameObject;

			TransformService.Rotate(FortuneWheel.Instance.hook.transform, Quaternion.Euler(new Vector3(0, 0, 10)), 0.1f);

			SoundManager.Instance.PlaySound(SoundManager.Instance.wheelRotationHook);
		}
	}
}
