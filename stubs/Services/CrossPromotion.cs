// Stands in for the cross-promotion ad plugin (CrossPromotion): a shown interstitial stays open until closed.
using UnityEngine;

public static class CrossPromotion
{
	static bool interstitial, moreGames;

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

	public static bool IsShowingMoreGames()
	{
		return moreGames;
	}

	public static void CloseMoreGames()
	{
		moreGames = false;
	}
}
