// Stands in for the cross-promotion ad plugin (CrossPromotion): a shown interstitial stays open until closed.
using UnityEngine;

public static class CrossPromotion
{
	static bool interstitial;

	public static void ShowInterstitialAd()
	{
		interstitial = true;
		Debug.Log("Ad: interstitial shown");
	}

	public static bool IsShowingInterstitialAd()
	{
		return interstitial;
	}

	public static void CloseInterstitialAd()
	{
		interstitial = false;
		Debug.Log("Ad: interstitial closed");
	}

	// Nothing in the game opens the more-games panel, so it is never showing.
	public static bool IsShowingMoreGames()
	{
		return false;
	}

	public static void CloseMoreGames()
	{
	}
}
