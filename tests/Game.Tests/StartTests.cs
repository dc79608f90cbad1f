/*
 * Checks that Title hands over to MainMenu, whose first save writes money 100 and missionUnlock
 * "0" without errors.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void titleLoadsTheMainMenuWhichWritesTheFirstSave()
	{
		Play.start("Title");
		Assert.Equal(0, PlayerPrefs.GetInt("FirstSave"));
		Host.run(0.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Host.run(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstSave"));
		Assert.Equal(100, PlayerPrefs.GetInt("money"));
		Assert.Equal("0", PlayerPrefs.all()["missionUnlock"]);
		Assert.Empty(Engine.errors);
	}
}
