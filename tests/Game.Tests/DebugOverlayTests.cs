using StandIn;
using Xunit;

public class DebugOverlayTests
{
	[Fact]
	public void MainMenuSdkButtonsCallTheSdk()
	{
		TestEnv.Boot();
		bfgManager.Calls.Clear();
		Player.Gui("Branding");
		Player.Gui("Show more G");
		Player.Gui("Show Supp");
		Player.Gui("Show Ads");
		Assert.Equal(new[] { "startBranding", "showMoreGames", "showSupport", "startAds" }, bfgManager.Calls);
	}
}
