/*
 * Scene singleton that runs the game's life cycle through static flags on GlobalData and other
 * managers' instances. Start resets the UI and state, then revives if a revive was requested
 * before the scene loaded. DoPlay starts a round, or the tutorial on first launch. DoGameOver
 * animates the cups, saves stats, shows ads or a rating prompt, and reloads the gameplay level.
 * DoPause and DoResume switch Time.timeScale.
 */
using System.Collections;
using System.Linq.Expressions;
using com.ralvetro.services.Analytics;
using DG.Tweening;
using UnityEngine;

public class Manage : MonoBehaviour {

	public static Manage Instance;
	public static bool isToRevive;

	private float START_TIME;

	/// <summary>
	/// Only the first instance is stored, and later ones do not replace it.
	/// </summary>
	private void Awake() {
		if (Instance == null) {
			Instance = this;
		}
	}

	private void Start() {
		DoReset ();
		// The flag is cleared before reviving, so each request revives only once.
		if (isToRevive) {
			isToRevive = false;
			DoRevive();
		}
	}

	public void DoPlay(int score = 0) {
		if (Stat.IsFirstTime ()) {
			DoTutorial ();
			return;
		}
		ScoreManager.score = score;
		GamePlay.Instance.isPlayed = true;
		// A revived round does not count as a new play.
		if (!GlobalData.isInRevival) {
			Stat.SetGamePlayCounts ();
		} else {
			AdExpert.IsPeriodicVideoRevivalPending = false;
		}
		START_TIME = Time.time;
		CupManager.Instance.ChangeCupMesh (PurchaseManager.Instance.lastPlayerMesh);
		ContextMenu.Instance.HideMenu ((isHidden) => {
			if (isHidden) {
				GlobalData.isInGamePlay = true;
				// Picks camera position 1, 2 or 3 for 3, 4 or 5 cups; any other count leaves the
				// camera where it is.
				if (Difficulty.NUMBER_OF_CUPS == 3) {
					CameraMove.Instance.MoveCamera (1);
				} else if (Difficulty.NUMBER_OF_CUPS == 4) {
					CameraMove.Instance.MoveCamera (2);
				} else if (Difficulty.NUMBER_OF_CUPS == 5) {
					CameraMove.Instance.MoveCamera (3);
				}
				SoundManager.Instance.CheckBGSound ();
			}
		});
	}

	public void DoTutorial() {
		// Guard that keeps the tutorial from starting twice in a session.
		if (GamePlay.Instance.isPlayed) {
			return;
		}
		GamePlay.Instance.isPlayed = true;
		ContextMenu.Instance.UIRuby.gameObject.SetActive (false);
		ContextMenu.Instance.gameRubyBalance.gameObject.SetActive (false);
		ContextMenu.Instance.pause.SetActive (false);
		GlobalData.isInTutorial = true;
		CupManager.Instance.ChangeCupMesh (PurchaseManager.Instance.lastPlayerMesh);
		ContextMenu.Instance.HideMenu ((isHidden) => {
			if (isHidden) {
				GlobalData.isInGamePlay = true;
				CameraMove.Instance.MoveCamera (1);
				ContextMenu.Instance.tutorial.SetActive (true);
				SoundManager.Instance.CheckBGSound ();
			}
		});
	}

	public void DoGameOver() {
		for (int i = 0; i < CupManager.Instance.cups.Length; i++) {
			Sequence sequence = DOTween.Sequence ();
			sequence.Append (CupManager.Instance.cups [i].transform.DOLocalMoveY (0.27f, 0.35f));
			sequence.Append (CupManager.Instance.cups [i].transform.DOLocalMoveY (0.23f, 0.35f));
			sequence.Append (CupManager.Instance.cups [i].transform.DOLocalMoveY (0.27f, 0.35f));
			// -1 loops in yoyo mode, so each cup keeps bobbing until the scene reloads.
			sequence.SetLoops (-1, LoopType.Yoyo);
		}

		AnalyticsService.ReportScore (ScoreManager.score);
		Stat.SetScore ();
		Stat.CountSeconds(Time.time - START_TIME);
		Difficulty.SetLastDifficulty ();
		GlobalData.isInGameOver = true;
		GlobalData.isInGamePlay = false;
		ScoreManager.SaveLastScore ();
		SoundManager.Instance.LowerBGSound ();
		RateApp.Instance.CheckForRateApp ();
		// When a rating prompt is due, the periodic ad is shown and the menu returned to either
		// way; otherwise, with ads on, this branch does not call ReturnToMenu itself.
		if (RateApp.isNeedToShowRate) {
			if (shouldShowAd()) {
				AdExpert.Instance.ShowExpertAsPeriodic ();
			}
			ReturnToMenu ();
		} else {
			GlobalData.isInRevival = false;
			if (shouldShowAd()) {
				AdExpert.Instance.ShowFullScreenAdIfAppropriate ();
			} else {
				ReturnToMenu ();
			}
		}
	}

	public void ReturnToMenu() {
		StartCoroutine (_ReturningToMenu ());
	}

	private IEnumerator _ReturningToMenu() {
		yield return PV.W_1;
		// Reloads the gameplay level instead of opening a separate menu level.
		yield return PV.W_1;
		Navigation.Instance.LoadLevel (Navigation.LEVEL.GAMEPLAY, true);
	}
		

	public void DoReset() {
		ScoreManager.Instance.SetScoreToGameOverUI ();
		ScoreManager.SaveLastScore ();
		ScoreManager.Instance.SaveHighScore ();
		GlobalData.isInGameOver = false;
		GlobalData.isInGamePlay = false;
		GlobalData.isInTutorial = false;
		SoundManager.Instance.CheckBGSound ();
		if (GlobalData.isRatePending) {
			GlobalData.isRatePending = false;
			RateApp.Instance.ShowRate ();
		}
	}

	private bool shouldShowAd() {
		// Ads are shown unless the product id ending in .removead is purchased.
		if (!IStore.IsPurchased (".removead")) {
			return true;
		} else {
			return false;
		}
	}

	public void DoPause() {
		Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue (Localize.GetMemberName(() => Messages.paused)),
										 Localize.Instance.GetTextValue (Localize.GetMemberName(() => Messages.resume_game)),
										 Notification.TYPE.PAUSE);
		GlobalData.isInPause = true;
		// A timeScale of 0 freezes every Time.deltaTime-driven animation until DoResume sets it
		// back to 1.
		Time.timeScale = 0f;
	}

	public void DoResume() {
		Time.timeScale = 1f;
	}

	public void DoRevive() {
		AdExpert.isVideoAdPending = true;
		AdExpert.alreadyInRevival = true;
		GlobalData.isInRevival = true;
		// Restores the last round's difficulty onto CupManager before adding cups, then replays
		// with the last saved score; isInRevival makes DoPlay skip the play count.
		Difficulty.GetLastDifficulty ();
		print ("NUMBER OF CUPS: DoRevive " + Difficulty.NUMBER_OF_CUPS);
		CupManager.Instance.numberOfCups = Difficulty.NUMBER_OF_CUPS;
		CupManager.Instance.shufflesNumber = Difficulty.NUMBER_OF_SHUFFLES;
		CupManager.Instance.shufflesSpeed = Difficulty.SHUFFLE_SPEED;
		CupManager.Instance.AddCups (Difficulty.NUMBER_OF_CUPS);
		DoPlay (ScoreManager.GetLastScore ());
	}

	/// <summary>
	/// Reloads the gameplay level to leave the tutorial.
	/// </summary>
	public void CancleTutorial() {
		GlobalData.isInGamePlay = false;
		Navigation.Instance.LoadLevel (Navigation.LEVEL.GAMEPLAY, true);
	}
}
