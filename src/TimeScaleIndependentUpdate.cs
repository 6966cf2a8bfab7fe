using UnityEngine;

/// <summary>
/// Base for behaviours that step by their own deltaTime, taken from unscaled time, so a slowed game
/// does not slow them. With pauseWhenGameIsPaused, deltaTime is 0 while Time.timeScale is 0.
/// </summary>
public class TimeScaleIndependentUpdate : MonoBehaviour {
	public bool pauseWhenGameIsPaused = true;
	protected float deltaTime;

	protected virtual void Awake () {
	}

	protected virtual void Update () {
		deltaTime = (pauseWhenGameIsPaused && Time.timeScale == 0) ? 0 : Time.unscaledDeltaTime;
	}
}
