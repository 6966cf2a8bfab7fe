// Stands in for the maker's share service (Services.API.ShareAPI): the device's share sheet.
using UnityEngine;

namespace Services.API
{
	public static class ShareAPI
	{
		public static void ShareImage(string title, string message, Texture2D image)
		{
			Debug.Log("Share: " + title + " | " + message + " | image " + image.width + "x" + image.height);
		}
	}
}
