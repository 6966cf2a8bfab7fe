using UnityEngine;
using com.ralvetro.services.AdManager;

/// <summary>
/// The game's ad decisions: the revival offered after a game over, the rewarded video that a
/// revival plays, the periodic cross-promotion ad, and stopping ads once they are bought off.
/// </summary>
public class AdExpert : MonoBehaviour {
	public static AdExpert Instance;

	/// <summary>
	/// Set by Manage.DoRevive; the next Update plays the video.
	/// </summary>
	public static bool isVideoAdPending;
	public static bool alreadyInRevival;
	public static bool IsPeriodicVideoRevivalPending;

	void Awake () {
		if (Instance == null) {
			Instance = this;
		}
	}

	void Update () {
		if (isVideoAdPending) {
			isVideoAdPending = false;
			AdManager.ShowRewardedVideo (isRewarded => {
				if (!isRewarded) {
					// Without the video there is no revival: the next round starts afresh.
					alreadyInRevival = false;
					GlobalData.isInRevival = false;
					Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.oops)),
						Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.there_was_a_problem_connection_to_the_network)),
						Notification.TYPE.ERROR_REVIVAL);
				}
			});
		}
	}

	public bool IsVideoAvailable () {
		return AdManager.IsRewardedVideoReady ();
	}

	public static void CheckToRemoveAd () {
		if (IStore.IsPurchased (IStoreIDS.REMOVE_AD)) {
			AdManager.RemoveAds ();
		}
	}

	public void ShowExpertAsPeriodic () {
		CrossPromotion.ShowInterstitialAd ();
	}

	/// <summary>
	/// Offers a revival when a video is ready and the round was not itself a revival; otherwise
	/// shows the periodic ad and returns to the menu.
	/// </summary>
	public void ShowFullScreenAdIfAppropriate () {
		if (IsVideoAvailable () && !alreadyInRevival) {
			IsPeriodicVideoRevivalPending = true;
			Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.resume)),
				Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.resume_game)),
				Notification.TYPE.REVIVAL);
		} else {
			alreadyInRevival = false;
			ShowExpertAsPeriodic ();
			Manage.Instance.ReturnToMenu ();
		}
	}
}
