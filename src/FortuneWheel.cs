/*
 * Drives a physics fortune wheel that costs 100 of the "vc" currency per spin. RotateWheel charges
 * the balance and applies a random impulse torque. Update waits at least one second and until the
 * angular speed is 2 or below, then sets isToCheckWheel, which WheelHook reads to pick the
 * WheelPart under the hook. That part flashes three times, its value is credited and the result
 * panel zooms in; closing the panel re-enables the spin button. Update also eases the hook back to
 * rest and refreshes the balance text every frame.
 */
using System.Collections;
using com.ralvetro.services.Analytics;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class FortuneWheel : MonoBehaviour
{
	public static FortuneWheel Instance;

	public GameObject hook;
	public GameObject insufficientMessage;
	public GameObject UIResult;

	/// <summary>
	/// Written by WheelHook so that a tick plays once for each newly entered part.
	/// </summary>
	[HideInInspector] public GameObject lastCollidedPart;

	public Rigidbody2D rb;

	public Button spinButton;
	public Image UIResultPanel;
	public Text UIResultValue, UIBalance;
	public ParticleSystem ps;
	public Animator notEnoughCurrencyEffect;

	public Color selectedColor;

	/// <summary>
	/// Static flag set when the result panel opens and cleared when closing starts.
	/// </summary>
	public static bool isResultOpen;

	public bool isToCheckWheel = false;
	public bool isStartedRotating = false;
	/// <summary>
	/// Seconds since the current spin began, so the stop check cannot fire before the wheel is
	/// turning.
	/// </summary>
	private float timeToCheckWheel = 0;
	private int currentBalance, updatedBalance;
	private Vector3 messagePos;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	void Start()
	{
		messagePos = insufficientMessage.transform.localPosition;
	}

	void Update()
	{
		if (isStartedRotating)
		{
			timeToCheckWheel += Time.deltaTime;

			// Example: after 1.3 s at 1.5 degrees per second the spin counts as stopped; the flag
			// stays set until WheelHook consumes it.
			if (timeToCheckWheel >= 1 && Mathf.Abs(rb.angularVelocity) <= 2)
			{
				isToCheckWheel = true;
			}
		}

		// Each frame the hook eases toward PV.V_0_0_0, undoing the tilt that WheelHook applies on
		// each tick.
		hook.transform.localRotation = Quaternion.Slerp(hook.transform.localRotation,
			Quaternion.Euler(PV.V_0_0_0), Time.deltaTime / 0.1f);

		UpdateBalance();
	}

	public void RotateWheel()
	{
		// A press made while the wheel is already spinning also falls into the
		// insufficient-currency branch.
		if (!isStartedRotating && IStore.GetBalance("vc") >= 100)
		{
			AnalyticsService.Report("Fortune_Wheel_Played");

			IStore.Take("vc", 100);
			timeToCheckWheel = 0;
			isStartedRotating = true;
			isToCheckWheel = false;
			// Negative torque spins the wheel clockwise; the int Random.Range gives an impulse
			// from 45 to 54.
			rb.AddTorque(-Random.Range(45, 55), ForceMode2D.Impulse);
			// Stays disabled until CloseResult runs.
			spinButton.interactable = false;
		}
		else
		{
			NotEnoughCurrency();
		}
	}

	private void NotEnoughCurrency()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughRuby);
		notEnoughCurrencyEffect.SetTrigger("isTrigger");
		StartCoroutine(_ShowInsufficientMessage());
	}

	/// <summary>
	/// Slides the message to x = 25 and back to 0, holds it, then returns it to the position saved
	/// in Start.
	/// </summary>
	IEnumerator _ShowInsufficientMessage()
	{
		StartCoroutine(
			Actions._Move(insufficientMessage,
				new Vector2(25, insufficientMessage.transform.localPosition.y), 0.2f));

		yield return PV.W_P2;

		StartCoroutine(
			Actions._Move(insufficientMessage,
				new Vector2(0, insufficientMessage.transform.localPosition.y), 0.2f));

		yield return PV.W_1P5;

		StartCoroutine(
			Actions._Move(insufficientMessage, messagePos, 0.2f));

		yield return PV.W_P2;

		StartCoroutine(
			Actions._Move(insufficientMessage, messagePos, 0.2f));
	}

	private void UpdateBalance()
	{
		UIBalance.text = IStore.GetBalance("vc").ToString();
	}

	public void ChangePartColor(WheelPart part)
	{
		StartCoroutine(_ChangeColors(part));
	}

	IEnumerator _ChangeColors(WheelPart part)
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.wheelStopRotation);

		Sprite partSprite = part.sprite.sprite;

		// Alternates between selectedColor and the part's own colour three times before paying
		// out.
		StartCoroutine(Actions._ChangeColor(part.sprite.gameObject, selectedColor, 0.2f));

		yield return PV.W_P2;

		StartCoroutine(Actions._ChangeColor(part.sprite.gameObject, part.color, 0.2f));

		yield return PV.W_P2;

		StartCoroutine(Actions._ChangeColor(part.sprite.gameObject, selectedColor, 0.2f));

		yield return PV.W_P2;

		StartCoroutine(Actions._ChangeColor(part.sprite.gameObject, part.color, 0.2f));

		yield return PV.W_P2;

		StartCoroutine(Actions._ChangeColor(part.sprite.gameObject, selectedColor, 0.2f));

		yield return PV.W_P2;

		StartCoroutine(Actions._ChangeColor(part.sprite.gameObject, part.color, 0.2f));

		yield return PV.W_P2;

		// The part's float value is truncated to an int here.
		OpenResultPanel((int)part.value);
	}

	private void OpenResultPanel(int value)
	{
		isResultOpen = true;

		// The win is credited when the panel opens, not when it closes.
		IStore.Give("vc", value);

		// Stop before Play restarts the burst even if an earlier one is still playing.
		ps.Stop();
		ps.Play();

		SoundManager.Instance.PlaySound(SoundManager.Instance.wheelRotationFinish);

		TransformService.Zoom(UIResult.transform, PV.V_1_1_1, 0.2f);

		UIResultValue.text = value.ToString();
		
		AnalyticsService.ReportFortuneWheelWon(value);
	}

	public void CloseResult()
	{
		// The bool passed to the callback is ignored; only completion matters.
		CloseResultPanel(isClosed =>
		{
			spinButton.interactable = true;
		});
	}

	private void CloseResultPanel(System.Action<bool> isClosed)
	{
		TransformService.Fade(ps, 0, 0.1f, isDone => { ps.Stop(); });
		TransformService.Zoom(UIResult.transform, PV.V_0_0_0, 0.1f, isDone => { isClosed(true); });
		// Cleared at once, before the zoom-out finishes.
		isResultOpen = false;
	}
}
