using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void SplashAndTapToStartLeadToTheMainMenu()
	{
		Assert.Equal("FlashScreen", Game.SceneName);
		ToMainMenu();
		Assert.True(Visible("PlayNow_btn"));
		Assert.True(Visible("Connect_btn"));
	}
}
