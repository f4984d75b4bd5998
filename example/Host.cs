// Turns typed commands into frames, taps, clicks and reads of the screen. One command per line:
//   wait SECONDS | tap NAME | tap X Y | click NAME | toggle NAME | scroll NAME VALUE | type NAME [TEXT] | pause | resume
//   network off|on | look [NAME] | quit
// NAME is an active object's exact name in the scene tree; NAME#N picks the N-th one (1-based, tree order).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public class Host
	{
		/// <summary>Game time of one frame.</summary>
		public const float FrameTime = 1f / 30f;
		/// <summary>True after the `quit` command or once the game called Application.Quit.</summary>
		public bool Finished { get { return quit || Engine.QuitCalled; } }
		bool quit;
		string scene;

		/// <summary>Resets the engine, registers the scenes and prefabs and loads "Splash" (what Program.Main does).</summary>
		public static Host StartGame()
		{
			Engine.Reset();
			Scenes.RegisterAll();
			Engine.LoadScene( "Splash" );
			return new Host();
		}

		public Host() { scene = Engine.SceneName; }

		/// <summary>Runs one command line; returns what the game printed meanwhile, then the command's own report.</summary>
		public string Run( string commandLine )
		{
			TextWriter console = Console.Out;
			StringWriter captured = new StringWriter();
			Console.SetOut( captured );
			string report;
			try { report = Execute( ( commandLine ?? "" ).Trim() ); }
			finally { Console.SetOut( console ); }
			string printed = captured.ToString();
			return printed + ( report.Length > 0 ? report + "\n" : "" );
		}

		string Execute( string line )
		{
			if( line.Length == 0 || line.StartsWith( "#" ) ) return "";
			int sp = line.IndexOf( ' ' );
			string cmd = sp < 0 ? line : line.Substring( 0, sp );
			string arg = sp < 0 ? "" : line.Substring( sp + 1 ).Trim();
			GameObject go;
			string error;
			switch( cmd )
			{
			case "wait":
				float seconds;
				if( !float.TryParse( arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds ) || seconds < 0 ) return "usage: wait SECONDS";
				return Frames( (int)Math.Round( seconds / FrameTime ) );
			case "tap":
				string[] xy = arg.Split( new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
				float x, y;
				Vector3 world;
				if( xy.Length == 2 && float.TryParse( xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x )
					&& float.TryParse( xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y ) )
					world = new Vector3( x, y, 0 );
				else
				{
					if( ( go = Find( arg, out error ) ) == null ) return error;
					world = go.transform.position;
				}
				Vector3 screen = Engine.WorldToScreen( world );
				Engine.Tap( screen );
				return Frames( 1, string.Format( CultureInfo.InvariantCulture, "tap at world ({0:0.00}, {1:0.00}) = screen ({2:0}, {3:0})", world.x, world.y, screen.x, screen.y ) );
			case "click":
				if( ( go = Find( arg, out error ) ) == null ) return error;
				Button button = go.GetComponent<Button>();
				if( button == null || !button.enabled ) return arg + " has no Button";
				if( !button.interactable ) return arg + " is not interactable";
				button.onClick.Invoke();
				return Frames( 1 );
			case "toggle":
				if( ( go = Find( arg, out error ) ) == null ) return error;
				Toggle toggle = go.GetComponent<Toggle>();
				if( toggle == null ) return arg + " has no Toggle";
				toggle.isOn = !toggle.isOn;
				return Frames( 1, arg + " is " + ( toggle.isOn ? "on" : "off" ) );
			case "scroll":
				sp = arg.LastIndexOf( ' ' );
				float value;
				if( sp < 0 || !float.TryParse( arg.Substring( sp + 1 ), NumberStyles.Float, CultureInfo.InvariantCulture, out value ) ) return "usage: scroll NAME VALUE";
				string barName = arg.Substring( 0, sp );
				if( ( go = Find( barName, out error ) ) == null ) return error;
				Scrollbar scrollbar = go.GetComponent<Scrollbar>();
				if( scrollbar == null ) return barName + " has no Scrollbar";
				scrollbar.value = value;
				return Frames( 1 );
			case "type":
				sp = arg.IndexOf( ' ' );
				string name = sp < 0 ? arg : arg.Substring( 0, sp ), text = sp < 0 ? "" : arg.Substring( sp + 1 );
				if( ( go = Find( name, out error ) ) == null ) return error;
				InputField field = go.GetComponent<InputField>();
				if( field == null ) return name + " has no InputField";
				field.text = text;
				field.onEndEdit.Invoke( text );
				return Frames( 1 );
			case "pause":
			case "resume":
				Engine.SendPause( cmd == "pause" );
				return Frames( 1 );
			case "network":
				if( arg != "on" && arg != "off" ) return "usage: network off|on";
				Engine.Reachable = arg == "on";
				return "network " + arg;
			case "look":
				return Look( arg.Length == 0 ? null : arg );
			case "quit":
				quit = true;
				if( !Engine.QuitCalled ) Application.Quit();
				return "";
			default:
				return "unknown command: " + cmd + " (wait, tap, click, toggle, scroll, type, pause, resume, network, look, quit)";
			}
		}

		/// <summary>Runs n frames (fewer if the game quits), reporting scene changes.</summary>
		public string Frames( int n, string report = "" )
		{
			if( report.Length > 0 ) Console.WriteLine( report );
			for( int i = 0; i < n && !Engine.QuitCalled; i++ )
			{
				Engine.Step( FrameTime );
				if( Engine.SceneName != scene )
				{
					scene = Engine.SceneName;
					Console.WriteLine( "[scene] " + scene );
				}
			}
			return "";
		}

		// ---- finding and reading the scene ---------------------------------------------------------------------------
		/// <summary>The objects of the scene tree in depth-first order; inactive subtrees are skipped when activeOnly.</summary>
		public static IEnumerable<GameObject> Objects( bool activeOnly )
		{
			Stack<Transform> stack = new Stack<Transform>();
			List<GameObject> roots = new List<GameObject>( Engine.Roots() );
			for( int i = roots.Count - 1; i >= 0; i-- ) stack.Push( roots[i].transform );
			while( stack.Count > 0 )
			{
				Transform t = stack.Pop();
				if( activeOnly && !t.gameObject.activeSelf ) continue;
				yield return t.gameObject;
				for( int i = t.childCount - 1; i >= 0; i-- ) stack.Push( t.GetChild( i ) );
			}
		}

		/// <summary>The active object named NAME (NAME#N: the N-th); null with a reason when missing or inactive.</summary>
		public static GameObject Find( string spec, out string error )
		{
			error = null;
			string name = spec;
			int index = 1, hash = spec.LastIndexOf( '#' );
			if( hash > 0 && int.TryParse( spec.Substring( hash + 1 ), out index ) ) name = spec.Substring( 0, hash );
			else index = 1;
			if( name.Length == 0 ) { error = "which object?"; return null; }
			int seen = 0;
			foreach( GameObject go in Objects( true ) )
				if( go.name == name && ++seen == index ) return go;
			if( seen == 0 )
				foreach( GameObject go in Objects( false ) )
					if( go.name == name ) { error = spec + " is not active"; return null; }
			error = seen > 0 ? "only " + seen + " active " + name : "no object named " + spec;
			return null;
		}

		/// <summary>The active objects under NAME (or the whole scene) as an indented tree, with what a player sees:
		/// texts in quotes, sprites in braces, toggles, input fields, buttons, world positions of sprites and colliders.</summary>
		public static string Look( string name = null )
		{
			StringBuilder sb = new StringBuilder();
			if( name == null )
			{
				sb.Append( "scene " ).Append( Engine.SceneName ).Append( '\n' );
				foreach( GameObject root in Engine.Roots() ) Dump( sb, root.transform, 0 );
			}
			else
			{
				string error;
				GameObject go = Find( name, out error );
				if( go == null ) return error;
				Dump( sb, go.transform, 0 );
			}
			return sb.ToString().TrimEnd( '\n' );
		}

		static void Dump( StringBuilder sb, Transform t, int depth )
		{
			GameObject go = t.gameObject;
			if( !go.activeSelf ) return;
			sb.Append( ' ', depth * 2 ).Append( go.name );
			Text text = go.GetComponent<Text>();
			if( text != null ) sb.Append( " \"" ).Append( ( text.text ?? "" ).Replace( "\n", "\\n" ) ).Append( '"' );
			InputField input = go.GetComponent<InputField>();
			if( input != null ) sb.Append( " [input \"" ).Append( input.text ).Append( "\"]" );
			Toggle toggle = go.GetComponent<Toggle>();
			if( toggle != null ) sb.Append( toggle.isOn ? " [on]" : " [off]" );
			if( go.GetComponent<Button>() != null ) sb.Append( " [button]" );
			Image image = go.GetComponent<Image>();
			if( image != null && image.overrideSprite != null ) sb.Append( " {" ).Append( image.overrideSprite.name ).Append( '}' );
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			if( sprite != null && sprite.sprite != null ) sb.Append( " {" ).Append( sprite.sprite.name ).Append( '}' );
			if( sprite != null || go.GetComponent<Collider2D>() != null )
			{
				Vector3 p = t.position;
				sb.Append( string.Format( CultureInfo.InvariantCulture, " @({0:0.00}, {1:0.00})", p.x, p.y ) );
			}
			sb.Append( '\n' );
			for( int i = 0; i < t.childCount; i++ ) Dump( sb, t.GetChild( i ), depth + 1 );
		}
	}
}
