/*
 * Runs without a Server, so the menu must give up on connecting and still show its buttons.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void WithoutServerTheMenuReachesMainThroughConnectionFailure()
	{
		Host.Start();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Leaves time for the connection attempt to fail.
		Host.Run("wait 20");
		Assert.True(Host.Shown("Singleplayer"));
		Assert.True(Host.Shown("Quit"));
	}
}
