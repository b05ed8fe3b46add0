using Xunit;

public class BootTests
{
	[Fact]
	public void BootsToTheMainMenuWithTheServersHearts()
	{
		string output = HostRun.Play(HostRun.FirstPlay + "screen\n");
		string screen = HostRun.LastScreen(output);
		Assert.Contains("NOW LOADING(16/16)", screen);
		Assert.Contains("lb_heartCount label: 5", screen);
	}
}
