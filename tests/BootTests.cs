/*
 * Boots the host on fresh devices and reads its printed screens: the main menu after first play,
 * the retry popup once the shared server is stopped, and a map-tool start that prints no
 * exception.
 */
using Xunit;

public class BootTests
{
	[Fact]
	public void BootsThroughDownloadsAndSignInToTheMainMenuWithTheServersHearts()
	{
		string output = HostRun.Play(HostRun.FirstPlay + "screen\n");
		string screen = HostRun.LastScreen(output);
		Assert.Contains("lb_loading label: NOW LOADING(16/16)", screen);
		Assert.Contains("lb_heartCount label: 5", screen);
		Assert.Contains("lb_optionTitle label: Options", screen);
		Assert.Contains("/ApiService/service/Version", output);
	}

	[Fact]
	public void AHeartRefreshWithTheServerDownOffersTheRetryPopupWhoseYesSendsItAgainAtOnce()
	{
		string device = HostRun.NewDevice();
		HostRun.Play(HostRun.FirstPlay, device);
		using (HostRun.Session host = new HostRun.Session(device))
		{
			host.Send("wait 5\nscreen\n");
			host.WaitFor("\n---\n");
			// Stopping the shared server affects every later test, so finally restarts it on the
			// same port and source.
			GameServerHost.Stop();
			try
			{
				// 31 seconds passes the menu's 30-second heart refresh, which then fails with the
				// server down.
				host.Send("wait 31\nscreen\nclick ConfirmButton\n");
				string output = host.Finish();
				Assert.Contains("MessagePopup(Clone)/MessageLabel label: Network connection failed. Try again?", HostRun.LastScreen(output));
				Assert.Contains("service/GetHeart", output.Substring(output.LastIndexOf("--- screen:")));
			}
			finally
			{
				GameServerHost.Start(HostRun.Port, HostRun.Source);
			}
		}
	}

	[Fact]
	public void TheMapToolStartsWithNoAdUnits()
	{
		Assert.DoesNotContain("Exception", HostRun.Play("wait 1\n", platform: "PLATFORM_MAPTOOL", runtime: "WindowsEditor"));
	}
}
