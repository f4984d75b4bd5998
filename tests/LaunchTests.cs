/*
 * Drives a launch from splash through title into a new game, then restarts to check that a saved
 * game reopens the main scene with its town name.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : World
{
	[Fact]
	public void Job01_LaunchShowsSplashThenTitleForNewPlayerAndMainForSavedGame()
	{
		Run( "wait 2" );
		Assert.Equal( "Splash", Engine.SceneName );
		Assert.True( GameObject.Find( "SplashPanel" ) != null );
		Run( "wait 4" );
		Assert.Equal( "Title", Engine.SceneName );
		NewGame();
		Assert.Equal( "GameMain", Engine.SceneName );
		Restart();
		Assert.Equal( "GameMain", Engine.SceneName );
		Assert.Equal( "砂町Test", Get<UnityEngine.UI.Text>( "CityNameText" ).text );
		Assert.Empty( Engine.Errors );
	}
}
