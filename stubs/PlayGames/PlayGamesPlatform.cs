// Stands in for Google Play Games (GooglePlayGames.PlayGamesPlatform), the platform behind UnityEngine.Social.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();

		public bool refuseSignIn;
		public readonly HashSet<string> achievements = new HashSet<string>();
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		bool signedIn;

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }

		public bool authenticated { get { return signedIn; } }

		/// <summary>
		/// Here the callback runs at once, inside this call, with the refuseSignIn answer, while
		/// the real platform signs in asynchronously and calls back later.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			signedIn = !refuseSignIn;
			Debug.Log("Play Games: sign-in " + (signedIn ? "done" : "failed"));
			callback(signedIn);
		}

		public void SignOut()
		{
			signedIn = false;
			Debug.Log("Play Games: signed out");
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (signedIn && progress >= 100 && achievements.Add(achievementID))
				Debug.Log("Play Games: achievement unlocked " + achievementID);
			callback(signedIn);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (signedIn && (!scores.TryGetValue(board, out best) || score > best))
				scores[board] = score;
			callback(signedIn);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Play Games achievements: " + string.Join(", ", achievements));
		}

		public void ShowLeaderboardUI()
		{
			foreach (KeyValuePair<string, long> s in scores)
				Debug.Log("Play Games leaderboard " + s.Key + ": " + s.Value);
			if (scores.Count == 0)
				Debug.Log("Play Games leaderboard: no score");
		}
	}
}
