/*
 * Plays audio clips only while sound is on and keeps the on/off choice in PlayerPrefs, mirroring
 * it on the sound buttons of ContextMenu and Notification. Background music is checked again on
 * every scene load and plays only in build index 0 during gameplay or the tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class SoundManager : MonoBehaviour 
{
	public static SoundManager Instance;
	/// <summary>
	/// Every PlaySound call reads this flag; CheckSound sets it from PlayerPrefs on Start.
	/// </summary>
	public static bool isSound;

	[Header ("Game")]
	public AudioSource bgSound;
	public AudioSource button;
	public AudioSource celebrate;
	public AudioSource star;
	public AudioSource gameOver1;
	public AudioSource gameOver2;
	public AudioSource move;
	public AudioSource point1;
	public AudioSource point2;
	public AudioSource notEnoughRuby;
	public AudioSource tap;

	[Header ("FortuneWheel")]
	public AudioSource wheelRotationFinish;
	public AudioSource wheelRotationHook;
	public AudioSource wheelStopRotation;

	[Header ("Sprite")]
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;

	private const string IS_SOUND = "isSound";

	void Awake()
	{
		if(Instance == null)
			Instance = this;
	}

	void Start () 
	{
		CheckSound();
	}

	public void PlaySound(AudioSource audio)
	{
		if(isSound && audio != null)
			audio.Play();		
	}

	public void CheckSound()
	{
		// IS_SOUND holds 0 for on and 1 for off, so a player with nothing saved starts with sound
		// on.
		if(PlayerPrefs.GetInt(IS_SOUND) == 0)
		{
			isSound = true;
			ContextMenu.Instance.UISound.sprite = soundOnSprite;
			Notification.Instance.UISound.sprite = soundOnSprite;
		}
		else
		{
			isSound = false;
			ContextMenu.Instance.UISound.sprite = soundOffSprite;
			Notification.Instance.UISound.sprite = soundOffSprite;
			bgSound.Stop();
		}	
	}

	/// <summary>
	/// Only the ContextMenu sprite is set here; the callback receives the new state and does the
	/// rest.
	/// </summary>
	public void ToggleSound(Action<bool> isSoundOn)
	{		
		if(isSound)
		{
			isSound = false;
			PlayerPrefs.SetInt(IS_SOUND,1);
			ContextMenu.Instance.UISound.sprite = soundOffSprite;
			bgSound.Stop();
			isSoundOn(false);
		}
		else
		{
			isSound = true;
			PlayerPrefs.SetInt(IS_SOUND,0);
			ContextMenu.Instance.UISound.sprite = soundOnSprite;		
			isSoundOn(true);
		}
	}

	public void ToggleSound()
	{
		ToggleSound(isSound =>
			{
				if(isSound)
				{
					// The click sound plays after the state flips to on, so turning sound off
					// stays silent.
					PlaySound(button);
					CheckBGSound();
					ContextMenu.Instance.UISound.sprite = soundOnSprite;
					Notification.Instance.UISound.sprite = soundOnSprite;

				}
				else
				{
					ContextMenu.Instance.UISound.sprite = soundOffSprite;
					Notification.Instance.UISound.sprite = soundOffSprite;
				}
			});
	}

	#region Background
	void OnEnable()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	void OnSceneLoaded(Scene scene,LoadSceneMode mode)
	{
		CheckBGSound();
	}

	public void CheckBGSound()
	{
		// Music is stopped in every case except build index 0 during gameplay or the tutorial with
		// sound saved as on.
		if(SceneManager.GetActiveScene().buildIndex == 0)
		{
			if(GlobalData.isInGamePlay || GlobalData.isInTutorial)
			{
				if(PlayerPrefs.GetInt(IS_SOUND) == 0)
				{
					bgSound.volume = 0.35f;
					bgSound.Play();
				}
				else
				{
					bgSound.Stop();
				}
			}
			else
			{
				bgSound.Stop();
			}
		}
		else
		{
			bgSound.Stop();
		}
	}

	public void LowerBGSound()
	{
		StartCoroutine(_LowerBgSound());
	}

	IEnumerator _LowerBgSound()
	{
		// The music steps down in two stages: to 0.15, then to 0.05 after yielding PV.W_P5.
		// CheckBGSound sets it back to 0.35.
		bgSound.volume = 0.15f;
		yield return PV.W_P5;
		bgSound.volume = 0.05f;
	}
	#endregion
}
