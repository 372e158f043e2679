using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void StartReachesTheMainMenu()
	{
		Start("PC", "wait 1");
		Assert.True(Logged("Audio: music Menu"));
		Assert.True(Logged("Audio: play Interface/Logo"));
		Assert.True(Active("MenuPanel"));
		Assert.True(Active("OptionsPanel"));
		Assert.True(Active("MenuPlayButton"));
	}
}
