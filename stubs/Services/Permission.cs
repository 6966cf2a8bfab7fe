// Stands in for the Android permission plugin's Java class com.ralvetro.unitynative.Permission (reached by AndroidJavaClass).
using System.Collections.Generic;
using UnityEngine;

namespace com.ralvetro.unitynative
{
	public static class Permission
	{
		// The player's answer to a request: "grant", "deny" or "never"; the host's `permission` sets it.
		public static string answer = "grant";

		static readonly HashSet<string> granted = new HashSet<string>();
		static readonly HashSet<string> deniedForever = new HashSet<string>();

		public static bool hasPermission(string name)
		{
			return granted.Contains(name);
		}

		// Asks the player unless the permission was denied for good, then answers as UnitySendMessage would.
		public static void requestPermission(string name)
		{
			if (!deniedForever.Contains(name))
			{
				if (answer == "grant") granted.Add(name);
				else granted.Remove(name);
				if (answer == "never") deniedForever.Add(name);
			}
			string reply = granted.Contains(name) ? "Granted" : deniedForever.Contains(name) ? "DeniedForever" : "Denied";
			Debug.Log("Permission " + reply + ": " + name);
			GameObject activity = GameObject.Find("NativeActivity");
			if (activity != null)
				activity.SendMessage("_OnPermission" + reply, name);
		}
	}
}
