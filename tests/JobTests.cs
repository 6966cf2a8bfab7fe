using Xunit;

public class JobTests {
	[Fact]
	public void LaunchSetsUpTheStoreLanguageAndSignIn () {
		string data = Host.NewData ();
		string output = Host.Play ("wait 1.5; show; call IncentiveService.CheckToShowOffer; call NativeActivity.IsPermitted READ_EXTERNAL_STORAGE", data);
		Assert.Contains ("Play Games: sign-in done", output);
		Assert.Contains ("menuRubyBalance: 0", output);
		Assert.Contains ("more: more", output);
		Assert.Contains ("buttons: CloseUpdate, Play", output);
		Assert.Contains ("WatchAdOffer", output);
		string again = Host.Play ("show", data);
		Assert.DoesNotContain ("CloseUpdate", again);
	}
}
