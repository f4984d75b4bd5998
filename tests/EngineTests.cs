using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class EngineTests
{
	class Probe : MonoBehaviour
	{
		public static List<string> calls = new List<string>();
		void Awake() { calls.Add( "Awake" ); }
		void OnEnable() { calls.Add( "OnEnable" ); }
		void Start() { calls.Add( "Start" ); }
		void Update() { calls.Add( "Update" ); }
	}

	[Fact]
	public void SceneLoadRunsAwakeStartUpdateInOrder()
	{
		Engine.Reset();
		Probe.calls.Clear();
		Engine.RegisterScene( "S", () => new GameObject( "p" ).AddComponent<Probe>() );
		Engine.LoadScene( "S" );
		Engine.Step( 0.1f );
		Engine.Step( 0.1f );
		Assert.Equal( new[] { "Awake", "OnEnable", "Start", "Update", "Update" }, Probe.calls );
	}
}
