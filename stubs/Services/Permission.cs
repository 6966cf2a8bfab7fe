// Stands in for the Android permission plugin's Java class com.ralvetro.unitynative.Permission (reached by AndroidJavaClass).
using System.Collections.Generic;
using UnityEngine;

namespace com.ralvetro.unitynative
{
	public static class Permission
	{
		static readonly HashSet<string> granted = new HashSet<string>();

		public static bool hasPermission(string name)
		{
			return granted.Contains(name);
		}

		// Grants it, then answers as UnitySendMessage would.
		public static void requestPermission(string name)
		{
			granted.Add(name);
			Debug.Log("Permission granted: " + name);
			GameObject activity = GameObject.Find("NativeActivity");
			if (activity != null)
				activity.SendMessage("_OnPermissionGranted", name);
		}
	}
}
