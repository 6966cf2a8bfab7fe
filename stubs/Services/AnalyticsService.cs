// Stands in for the maker's analytics service (com.ralvetro.services.Analytics.AnalyticsService): logs each event.
using UnityEngine;

namespace com.ralvetro.services.Analytics
{
	public static class AnalyticsService
	{
		public static void Report(string eventName)
		{
			Debug.Log("Analytics: " + eventName);
		}

		public static void ReportScore(int score)
		{
			Report("Score " + score);
		}

		public static void ReportFortuneWheelWon(int value)
		{
			Report("Fortune_Wheel_Won " + value);
		}
	}
}
