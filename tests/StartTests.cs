/*
 * Calls Game.Start once, then checks the active scene, the main character's costume, the menu bar
 * and the gameStarted flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void Job01_Start_WakesInGameWithTheChosenHeroAndTheMenu()
	{
		Game.Start();
		Assert.Equal("InGame", SceneManager.GetActiveScene().name);
		Assert.Equal("hero1", TG_PlayerManager.instance.mainCharControl.costume.id);
		Assert.True(TG_StaticVars.instance.mainMenuBar.gameObject.activeInHierarchy);
		// The test expects gameStarted to stay false even with the InGame scene and menu bar
		// already active.
		Assert.False(TG_StaticVars.instance.gameStarted);
	}
}
