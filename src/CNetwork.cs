/*
 * Tries to open a web resource synchronously; any exception counts as no connection.
 */
using UnityEngine;

public class CNetwork {
	public static bool HasInternet() {
		try {
			using (var client = new System.Net.WebClient()) {
				using (client.OpenRead("http://www.google.com")) {
					return true;
				}
			}
		}
		catch {
			return false;
		}
	}
}
