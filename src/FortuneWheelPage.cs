/*
 * Backs the fortune wheel screen: binds the canvas to the camera and shows a watch-ad button only
 * when a video ad is available and the balance is below the 100 needed for a spin. DoCelebration
 * grants 25 currency, re-checks the offer and plays the star effect.
 */
using UnityEngine;

public class FortuneWheelPage : MonoBehaviour
{
	public static FortuneWheelPage Instance;

	public Transform incentiveWheelTransform;
	public Camera mainCamera;
	public Canvas canvas;
	public GameObject watchAdButton;
	public ParticleSystem starParticle;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	void Start()
	{
		canvas.worldCamera = mainCamera;
		canvas.planeDistance = 1;

		CheckToShowOffer();
	}

	public void CheckToShowOffer()
	{
		if (IsToShowVideoAdOffer() && IStore.GetBalance("vc") < 100)
		{
			watchAdButton.SetActive(true);
		}
		else
		{
			watchAdButton.SetActive(false);
		}
	}

	bool IsToShowVideoAdOffer()
	{
		return AdExpert.Instance.IsVideoAvailable();
	}

	public void DoCelebration()
	{
		IStore.Give("vc", 25);

		CheckToShowOffer();

		ShowParticleEffect();
	}

	public void ShowParticleEffect()
	{
		starParticle.Stop();
		starParticle.Play();

		SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
	}
}
