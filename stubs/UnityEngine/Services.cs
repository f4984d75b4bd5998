// Stand-in for Unity's static services: Application, Time, Input, Screen, Debug, PlayerPrefs (kept in a file under
// persistentDataPath), Resources (prefabs from the registry the example fills, blank placeholder sprites and clips),
// LayerMask and Physics2D.OverlapPoint.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>The folder of saved data: $GAME_DATA_PATH, or a folder under the user's local data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable( "GAME_DATA_PATH" );
				if( string.IsNullOrEmpty( dir ) )
					dir = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ), "unity-standin-game" );
				Directory.CreateDirectory( dir );
				return dir;
			}
		}
		public static NetworkReachability internetReachability
		{
			get { return Engine.Reachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
		/// <summary>Loads at the end of this frame, as Unity does.</summary>
		public static void LoadLevel( string name ) { Engine.RequestScene( name ); }
		public static void Quit()
		{
			Console.WriteLine( "[app] quit" );
			Engine.Broadcast( "OnApplicationQuit", null );
			PlayerPrefs.Save();
			Engine.QuitCalled = true;
		}
		public static void OpenURL( string url ) { Console.WriteLine( "[app] open URL " + url ); }
		/// <summary>The device's screenshot: a blank placeholder image file is written.</summary>
		public static void CaptureScreenshot( string filename )
		{
			string path = Path.IsPathRooted( filename ) ? filename : Path.Combine( persistentDataPath, filename );
			File.WriteAllBytes( path, Convert.FromBase64String( "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==" ) );
			Console.WriteLine( "[app] screenshot " + path );
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		/// <summary>
		/// Unlike Unity, where realtimeSinceStartup is wall-clock time apart from game time, this
		/// returns the same value as Time.time.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Input
	{
		internal static bool mouseDown;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 can ever be down here; Unity also reports the right (1) and middle (2)
		/// buttons.
		/// </summary>
		public static bool GetMouseButtonDown( int button ) { return button == 0 && mouseDown; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 640 x 1136, whereas Unity reports the real window or device
		/// size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static bool fullScreen { get; set; }
	}

	public static class Debug
	{
		public static void Log( object message ) { Console.WriteLine( message ); }
		public static void LogWarning( object message ) { Console.WriteLine( "Warning: " + message ); }
		public static void LogWarning( object message, Object context ) { LogWarning( message ); }
		public static void LogError( object message ) { Console.WriteLine( "Error: " + message ); }
		public static void LogError( object message, Object context ) { LogError( message ); }
	}

	/// <summary>Kept in memory and written to playerprefs.txt under persistentDataPath by Save().</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine( Application.persistentDataPath, "playerprefs.txt" ); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if( values == null )
				{
					values = new Dictionary<string, string>();
					if( File.Exists( FilePath ) )
						foreach( string line in File.ReadAllLines( FilePath, Encoding.UTF8 ) )
						{
							int tab = line.IndexOf( '\t' );
							if( tab > 0 ) values[Unescape( line.Substring( 0, tab ) )] = Unescape( line.Substring( tab + 1 ) );
						}
				}
				return values;
			}
		}
		internal static void Reload() { values = null; }
		static string Escape( string s ) { return s.Replace( "\\", "\\\\" ).Replace( "\t", "\\t" ).Replace( "\n", "\\n" ).Replace( "\r", "\\r" ); }
		static string Unescape( string s )
		{
			StringBuilder b = new StringBuilder();
			for( int i = 0; i < s.Length; i++ )
			{
				if( s[i] != '\\' || i + 1 == s.Length ) { b.Append( s[i] ); continue; }
				char c = s[++i];
				b.Append( c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c );
			}
			return b.ToString();
		}

		public static bool HasKey( string key ) { return Values.ContainsKey( key ); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt( string key, int value ) { Values[key] = value.ToString( CultureInfo.InvariantCulture ); }
		public static void SetFloat( string key, float value ) { Values[key] = value.ToString( "R", CultureInfo.InvariantCulture ); }
		public static void SetString( string key, string value ) { Values[key] = value ?? ""; }
		public static int GetInt( string key ) { int v; return Values.ContainsKey( key ) && int.TryParse( Values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out v ) ? v : 0; }
		public static float GetFloat( string key ) { float v; return Values.ContainsKey( key ) && float.TryParse( Values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out v ) ? v : 0f; }
		public static string GetString( string key ) { return Values.ContainsKey( key ) ? Values[key] : ""; }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach( KeyValuePair<string, string> kv in Values ) lines.Add( Escape( kv.Key ) + "\t" + Escape( kv.Value ) );
			File.WriteAllLines( FilePath, lines, Encoding.UTF8 );
		}
	}

	public static class Resources
	{
		public static Object Load( string path )
		{
			GameObject prefab = Engine.Prefab( path );
			if( prefab != null ) return prefab;
			foreach( KeyValuePair<string, Type> kv in Engine.assetTypes )
				if( path.StartsWith( kv.Key ) ) return Load( path, kv.Value );
			return null;
		}
		public static T Load<T>( string path ) where T : Object { return Load( path, typeof( T ) ) as T; }
		public static Object Load( string path, Type type )
		{
			if( type == typeof( GameObject ) || typeof( Component ).IsAssignableFrom( type ) )
			{
				GameObject prefab = Engine.Prefab( path );
				return prefab == null || type == typeof( GameObject ) ? prefab : prefab.GetComponent( type );
			}
			Object asset;
			string key = type.Name + ":" + path;
			if( Engine.assets.TryGetValue( key, out asset ) ) return asset;
			if( type != typeof( Sprite ) && type != typeof( AudioClip ) && type != typeof( Texture2D ) ) return null;
			// Where Unity returns null for a path with no asset, any Sprite, AudioClip or
			// Texture2D path here yields a new blank asset. It is named after the last path
			// segment and cached under a type:path key, such as Sprite:ui/icon, so later loads
			// return the same object.
			asset = (Object)Activator.CreateInstance( type, true );
			asset.name = path.Substring( path.LastIndexOf( '/' ) + 1 );
			Engine.assets[key] = asset;
			return asset;
		}
	}

	public static class LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
		/// <summary>Each layer name gets a fixed number; names not seen before are given the next free one from 8.</summary>
		public static int NameToLayer( string name )
		{
			int n;
			// Unlike Unity, which returns -1 for a name not set up in the project, an unknown name
			// gets a new number. With the five built-in names, the first new name gets 8 + 5 - 5 =
			// 8 and the next gets 9.
			if( !layers.TryGetValue( name, out n ) ) { n = 8 + layers.Count - 5; layers[name] = n; }
			return n;
		}
	}

	public static class Physics2D
	{
		static readonly HashSet<int> ignored = new HashSet<int>();
		/// <summary>The project's layer collision matrix: pairs of layers whose colliders never meet.</summary>
		public static void IgnoreLayerCollision( int layer1, int layer2, bool ignore = true )
		{
			int key = Math.Min( layer1, layer2 ) * 32 + Math.Max( layer1, layer2 );
			if( ignore ) ignored.Add( key ); else ignored.Remove( key );
		}
		public static bool GetIgnoreLayerCollision( int layer1, int layer2 ) { return ignored.Contains( Math.Min( layer1, layer2 ) * 32 + Math.Max( layer1, layer2 ) ); }
		public static Collider2D OverlapPoint( Vector2 point, int layerMask )
		{
			foreach( Collider2D c in Engine.Colliders() )
				if( ( layerMask & ( 1 << c.gameObject.layer ) ) != 0 && c.OverlapPoint( point ) ) return c;
			return null;
		}
	}
}
