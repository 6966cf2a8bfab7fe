// Stands in for the maker's ad network wrapper (com.ralvetro.services.AdManager.AdManager): rewarded videos and ad removal.
using System;
using UnityEngine;

namespace com.ralvetro.services.AdManager
{
	public static class AdManager
	{
		// Whether a rewarded video is ready; the host's `ads off` and tests set it.
		public static bool VideoAvailable = true;

		public static void Initialize(bool adsRemoved)
		{
			Debug.Log("Ads: initialized" + (adsRemoved ? ", ads removed" : ""));
		}

		public static bool IsRewardedVideoReady()
		{
			return VideoAvailable;
		}

		public static void ShowRewardedVideo(Action<bool> done)
		{
			bool ready = VideoAvailable;
			Debug.Log(ready ? "Ad: rewarded video shown" : "Ad: no rewarded video ready");
			done(ready);
		}

		public static void RemoveAds()
		{
			Debug.Log("Ads: removed");
		}
	}
}
