// The game as the example program joins it: its scenes and prefabs on the stand-in engine, driven by the example's
// commands, with a temporary saved-data folder of its own for each test.
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

public abstract class World : IDisposable
{
	protected readonly string DataDir = Path.Combine( Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString( "N" ) );
	protected Host host;

	protected World()
	{
		Directory.CreateDirectory( DataDir );
		Environment.SetEnvironmentVariable( "GAME_DATA_PATH", DataDir );
		host = Host.StartGame();
	}

	public void Dispose()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable( "GAME_DATA_PATH", null );
		try { Directory.Delete( DataDir, true ); } catch( IOException ) { }
	}

	/// <summary>Runs the example's commands; returns all that was printed.</summary>
	protected string Run( params string[] lines )
	{
		string all = "";
		foreach( string line in lines ) all += host.Run( line );
		return all;
	}

	/// <summary>A new player: splash, title, a town name, into the main scene.</summary>
	protected string NewGame( string town = "Test" )
	{
		return Run( "wait 6", "wait 2", "click StartButton", "wait 1", "type NameChangeInputField " + town, "click NameChangeOKButton", "wait 3" );
	}

	/// <summary>A new game in the main scene with the first tutorial (two pages) read and closed.</summary>
	protected string MainReady( string town = "Test" )
	{
		return NewGame( town ) + Run( "wait 3", "click TutorialButton", "click TutorialButton" );
	}

	/// <summary>The next start of the app on the same saved data (the splash skips to the main scene).</summary>
	protected string Restart()
	{
		host = Host.StartGame();
		return Run( "wait 3" );
	}

	protected static T Get<T>( string name ) where T : Component
	{
		GameObject go = GameObject.Find( name );
		return go == null ? null : go.GetComponent<T>();
	}
	protected static bool Shown( string name ) { return GameObject.Find( name ) != null; }
	protected static string Txt( string name ) { return Get<UnityEngine.UI.Text>( name ).text; }
	protected static string Sprite( string name ) { return Get<UnityEngine.UI.Image>( name ).sprite.name; }
	protected static T One<T>() where T : MonoBehaviour { return SingletonMonoBehaviour<T>.Instance; }
}
