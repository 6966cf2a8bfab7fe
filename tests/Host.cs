using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a command script in the host, as a player would, with a fresh data folder unless one is
/// given, and returns what it printed.
/// </summary>
static class Host {
	public static string NewData () {
		return Directory.CreateTempSubdirectory ("cups").FullName;
	}

	/// <summary>
	/// The device language is the locale given (English unless a test asks for another), so the
	/// machine's own locale never shows.
	/// </summary>
	public static string Play (string script, string data = null, int seed = 1, string locale = "en_US.UTF-8") {
		ProcessStartInfo start = new ProcessStartInfo ("dotnet") {
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		start.Environment ["LC_ALL"] = locale;
		foreach (string arg in new[] { Path.Combine (AppContext.BaseDirectory, "Host.dll"), "--data", data ?? NewData (), "--seed", seed.ToString () }) {
			start.ArgumentList.Add (arg);
		}
		using (Process process = Process.Start (start)) {
			process.StandardInput.Write (script.Replace ("; ", "\n") + "\n");
			process.StandardInput.Close ();
			string output = process.StandardOutput.ReadToEnd ();
			process.WaitForExit ();
			Assert.DoesNotContain ("Error", output);
			return output;
		}
	}
}
