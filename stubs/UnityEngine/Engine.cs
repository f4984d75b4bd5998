// Stand-in for the Unity player loop: not part of Unity's API. The example program and the tests drive the game
// through it: scenes and prefabs are registered as builders, frames are stepped with a given delta time, and
// taps and application pauses are fed in. Messages go out as Unity sends them (Awake/OnEnable on activation,
// Start before the first Update, Update, OnTriggerEnter2D, coroutines, OnDisable/OnDestroy at end of frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Type> assetTypes = new Dictionary<string, Type>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<bool> pauseQueue = new List<bool>();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int deferDepth;        // > 0 while a scene is built: messages wait until it is done
		static int prefabDepth;       // > 0 while a prefab is built: its objects stay out of the scene
		static string pendingScene;
		static Vector3? pendingTap;

		/// <summary>Exceptions thrown by scripts: logged and collected, the frame goes on (as in Unity).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static string SceneName { get; private set; }
		public static bool QuitCalled { get; internal set; }
		public static bool Reachable = true;

		public static void Reset()
		{
			foreach( GameObject go in scene.ToArray() ) Kill( go );
			scene.Clear(); scenes.Clear(); prefabBuilders.Clear(); executionOrder.Clear(); assets.Clear(); assetTypes.Clear();
			coroutines.Clear(); destroyQueue.Clear(); pauseQueue.Clear(); touching.Clear(); Errors.Clear();
			deferDepth = prefabDepth = 0; pendingScene = null; pendingTap = null; SceneName = null;
			QuitCalled = false; Reachable = true;
			Time.deltaTime = 0; Time.time = 0;
			Input.mouseDown = false;
			PlayerPrefs.Reload();
			AndroidJavaObject.Clear();
		}

		public static void RegisterScene( string name, Action build ) { scenes[name] = build; }
		/// <summary>The project's script execution order: Start and Update of a script with a higher number run after the others (default 0).</summary>
		public static void SetExecutionOrder( Type script, int order ) { executionOrder[script] = order; }
		public static void RegisterPrefab( string path, Func<GameObject> build ) { prefabBuilders[path] = build; }
		/// <summary>Untyped Resources.Load of an unregistered path under this folder gives a placeholder of this type (the asset's file type in a real project).</summary>
		public static void RegisterAssetType( string folder, Type type ) { assetTypes[folder] = type; }

		internal static GameObject Prefab( string path )
		{
			Object cached;
			if( assets.TryGetValue( path, out cached ) ) return cached as GameObject;
			Func<GameObject> build;
			if( !prefabBuilders.TryGetValue( path, out build ) ) return null;
			prefabDepth++;
			try { GameObject go = build(); assets[path] = go; return go; }
			finally { prefabDepth--; }
		}

		public static IEnumerable<GameObject> Roots()
		{
			foreach( GameObject go in scene.ToArray() ) if( go.transform.parent == null && !go.destroyed ) yield return go;
		}
		internal static List<GameObject> SceneObjects() { return scene; }

		public static void LoadScene( string name )
		{
			// Old root objects are removed before the scene name is checked, so an unknown name
			// leaves an empty scene, unlike Unity, where the error is logged and the current scene
			// stays loaded.
			foreach( GameObject go in scene.ToArray() )
				if( go.transform.parent == null && !go.root().keepOnLoad ) Kill( go );
			SceneName = name;
			Action build;
			if( !scenes.TryGetValue( name, out build ) ) { Debug.LogError( "Scene '" + name + "' couldn't be loaded" ); return; }
			int first = scene.Count;
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			Wake( scene.GetRange( first, scene.Count - first ) );
		}
		internal static void RequestScene( string name ) { pendingScene = name; }

		public static void Tap( Vector3 screenPoint ) { pendingTap = screenPoint; }
		public static Vector3 WorldToScreen( Vector3 world )
		{
			Vector3 v = Camera.main.WorldToViewportPoint( world );
			return new Vector3( v.x * Screen.width, v.y * Screen.height, 0 );
		}
		public static void SendPause( bool paused ) { Broadcast( "OnApplicationPause", paused ); }
		public static void QueuePause( bool paused ) { pauseQueue.Add( paused ); }

		internal static void Broadcast( string message, object arg )
		{
			foreach( GameObject go in scene.ToArray() )
				if( go.activeInHierarchy )
					foreach( Component c in go.components.ToArray() )
						if( c is MonoBehaviour && ( (MonoBehaviour)c ).enabled ) Send( c, message, arg == null ? null : new object[] { arg } );
		}

		/// <summary>Runs one frame of deltaTime seconds.</summary>
		public static void Step( float deltaTime )
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.mouseDown = pendingTap.HasValue;
			if( pendingTap.HasValue ) Input.mousePosition = pendingTap.Value;
			pendingTap = null;

			RunStarts();
			Triggers();
			foreach( MonoBehaviour mb in Behaviours() )
				if( mb.started && Live( mb ) ) Send( mb, "Update", null );
			RunStarts();
			ResumeCoroutines( false );
			ResumeCoroutines( true );
			FlushDestroy();
			if( pendingScene != null ) { string s = pendingScene; pendingScene = null; LoadScene( s ); }
			Input.mouseDown = false;
			bool[] pauses = pauseQueue.ToArray();
			pauseQueue.Clear();
			foreach( bool p in pauses ) SendPause( p );
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach( GameObject go in scene.ToArray() )
				foreach( Component c in go.components ) if( c is MonoBehaviour ) list.Add( (MonoBehaviour)c );
			int order;
			return list.OrderBy( mb => executionOrder.TryGetValue( mb.GetType(), out order ) ? order : 0 ).ToList();
		}
		static bool Live( MonoBehaviour mb )
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && !mb.gameObject.root().pendingDestroy && !mb.gameObject.pendingDestroy;
		}
		static void RunStarts()
		{
			for( bool again = true; again; )
			{
				again = false;
				foreach( MonoBehaviour mb in Behaviours() )
					if( mb.awoken && !mb.started && Live( mb ) ) { mb.started = true; again = true; Send( mb, "Start", null ); }
			}
		}

		// ---- objects -------------------------------------------------------------------
		internal static void Register( GameObject go )
		{
			if( prefabDepth > 0 ) go.isPrefab = true;
			else scene.Add( go );
		}
		internal static void Added( Component c )
		{
			GameObject go = c.gameObject;
			if( go.isPrefab || deferDepth > 0 || !( c is MonoBehaviour ) || !go.activeInHierarchy ) return;
			Activate( (MonoBehaviour)c );
		}
		static void Activate( MonoBehaviour mb )
		{
			if( !mb.awoken ) { mb.awoken = true; Send( mb, "Awake", null ); }
			if( mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy ) Send( mb, "OnEnable", null );
		}
		static void Wake( List<GameObject> objects )
		{
			foreach( GameObject go in objects )
				if( go.activeInHierarchy )
					foreach( Component c in go.components.ToArray() )
						if( c is MonoBehaviour ) Activate( (MonoBehaviour)c );
		}
		internal static void ActiveChanged( GameObject go, bool nowActive )
		{
			if( go.isPrefab || deferDepth > 0 ) return;
			foreach( Component c in go.components.ToArray() )
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if( mb == null || mb.destroyed ) continue;
				if( nowActive ) Activate( mb );
				else
				{
					if( mb.enabled ) Send( mb, "OnDisable", null );
					StopCoroutines( mb );
				}
			}
		}

		internal static GameObject root( this GameObject go ) { return go.transform.root.gameObject; }

		internal static Object Instantiate( Object original, Vector3? position, Quaternion? rotation )
		{
			if( original == null ) throw new ArgumentException( "The Object you want to instantiate is null." );
			GameObject src = original as GameObject ?? ( (Component)original ).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<GameObject> made = new List<GameObject>();
			GameObject copy = CloneTree( src, map, made );
			copy.name = src.name + "(Clone)";
			foreach( KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>( map ) )
				if( pair.Key is Component ) CopyFields( (Component)pair.Key, (Component)pair.Value, map );
			if( position.HasValue ) copy.transform.localPosition = position.Value;
			if( rotation.HasValue ) copy.transform.localAngle = rotation.Value.z;
			foreach( GameObject go in made ) Register( go );
			if( deferDepth == 0 && prefabDepth == 0 ) Wake( made );
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree( GameObject src, Dictionary<object, object> map, List<GameObject> made )
		{
			GameObject dst = new GameObject( src.name, true );
			made.Add( dst );
			map[src] = dst;
			dst.tag = src.tag; dst.layer = src.layer; dst.self = src.self;
			foreach( Component c in src.components )
			{
				if( c.destroyed ) continue;
				Component n = (Component)Activator.CreateInstance( c.GetType(), true );
				dst.Attach( n );
				map[c] = n;
				if( c is Transform ) dst.transform = (Transform)n;
			}
			Transform st = src.transform, dt = dst.transform;
			dt.localPosition = st.localPosition; dt.localScale = st.localScale; dt.localAngle = st.localAngle;
			foreach( Transform child in st.children )
			{
				GameObject cc = CloneTree( child.gameObject, map, made );
				cc.transform.parentT = dt;
				dt.children.Add( cc.transform );
			}
			return dst;
		}

		/// <summary>Copies what Unity would serialize: every field of engine components, public and [SerializeField] fields of scripts.</summary>
		static void CopyFields( Component from, Component to, Dictionary<object, object> map )
		{
			if( from is Transform ) { if( from is RectTransform ) ( (RectTransform)to ).sizeDelta = ( (RectTransform)from ).sizeDelta; return; }
			for( Type t = from.GetType(); t != typeof( Component ) && t != typeof( Behaviour ) && t != typeof( MonoBehaviour ); t = t.BaseType )
			{
				bool engineType = t.Namespace != null && t.Namespace.StartsWith( "UnityEngine" );
				foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if( f.IsInitOnly && !engineType ) continue;
					if( !engineType && !( f.IsPublic && !f.IsNotSerialized ) && f.GetCustomAttribute<SerializeField>() == null ) continue;
					// Values other than engine objects, events, arrays and generic lists are
					// shared by reference, so a class instance or dictionary in a script field is
					// the same object in the original and the copy, unlike Unity, which
					// deep-copies [Serializable] class fields and leaves unserializable ones, such
					// as dictionaries, to the clone's own initializers.
					f.SetValue( to, Remap( f.GetValue( from ), map ) );
				}
			}
			if( to is Behaviour ) ( (Behaviour)to ).enabledRaw = ( (Behaviour)from ).enabledRaw;
		}
		static object Remap( object value, Dictionary<object, object> map )
		{
			object mapped;
			if( value == null ) return null;
			if( value is Object ) return map.TryGetValue( value, out mapped ) ? mapped : value;
			if( value is Events.UnityEventBase ) return ( (Events.UnityEventBase)value ).CloneFor( o => Remap( o, map ) );
			if( value is Array )
			{
				Array a = (Array)( (Array)value ).Clone();
				if( !a.GetType().GetElementType().IsValueType )
					for( int i = 0; i < a.Length; i++ ) a.SetValue( Remap( a.GetValue( i ), map ), i );
				return a;
			}
			if( value is IList && value.GetType().IsGenericType )
			{
				IList l = (IList)Activator.CreateInstance( value.GetType() );
				foreach( object o in (IList)value ) l.Add( Remap( o, map ) );
				return l;
			}
			return value;
		}

		internal static void Destroy( Object obj )
		{
			if( obj == null ) return;
			GameObject go = obj as GameObject;
			if( go != null ) go.pendingDestroy = true;
			if( !destroyQueue.Contains( obj ) ) destroyQueue.Add( obj );
		}
		static void FlushDestroy()
		{
			while( destroyQueue.Count > 0 )
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt( 0 );
				if( o.destroyed ) continue;
				if( o is GameObject ) Kill( (GameObject)o );
				else if( o is Component ) KillComponent( (Component)o );
				else o.destroyed = true;
			}
		}
		static void KillComponent( Component c )
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if( mb != null && c.gameObject.activeInHierarchy && mb.enabled ) Send( mb, "OnDisable", null );
			if( mb != null && mb.awoken ) Send( mb, "OnDestroy", null );
			if( mb != null ) StopCoroutines( mb );
			c.destroyed = true;
			c.gameObject.components.Remove( c );
		}
		static void Kill( GameObject go )
		{
			if( go.destroyed ) return;
			List<GameObject> tree = go.transform.Tree();
			foreach( GameObject g in tree )
				if( g.activeInHierarchy )
					foreach( Component c in g.components.ToArray() )
						if( c is MonoBehaviour && ( (MonoBehaviour)c ).enabled ) Send( c, "OnDisable", null );
			foreach( GameObject g in tree )
				foreach( Component c in g.components.ToArray() )
				{
					if( c is MonoBehaviour && ( (MonoBehaviour)c ).awoken ) Send( c, "OnDestroy", null );
					if( c is MonoBehaviour ) StopCoroutines( (MonoBehaviour)c );
					c.destroyed = true;
				}
			foreach( GameObject g in tree ) { g.destroyed = true; scene.Remove( g ); }
			if( go.transform.parentT != null ) go.transform.parentT.children.Remove( go.transform );
		}

		// ---- messages --------------------------------------------------------------------
		internal static void Send( Component c, string message, object[] args )
		{
			int n = args == null ? 0 : args.Length;
			MethodInfo m;
			var key = ( c.GetType(), message, n );
			if( !methods.TryGetValue( key, out m ) )
			{
				for( Type t = c.GetType(); t != null && m == null; t = t.BaseType )
					foreach( MethodInfo mi in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
						if( mi.Name == message && mi.GetParameters().Length == n ) { m = mi; break; }
				methods[key] = m;
			}
			if( m == null ) return;
			try
			{
				object r = m.Invoke( c, args );
				if( r is IEnumerator && c is MonoBehaviour ) StartCoroutine( (MonoBehaviour)c, (IEnumerator)r );
			}
			catch( TargetInvocationException e ) { Fail( e.InnerException ); }
		}
		static void Fail( Exception e )
		{
			Errors.Add( e );
			Console.WriteLine( "Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace );
		}

		// ---- coroutines ------------------------------------------------------------------
		internal static Coroutine StartCoroutine( MonoBehaviour owner, IEnumerator routine )
		{
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push( routine );
			coroutines.Add( co );
			Advance( co );
			return co;
		}
		internal static void StopCoroutines( MonoBehaviour owner )
		{
			foreach( Coroutine co in coroutines ) if( co.owner == (object)owner ) co.done = true;
		}
		static void Advance( Coroutine co )
		{
			try
			{
				while( co.stack.Count > 0 )
				{
					IEnumerator top = co.stack.Peek();
					if( !top.MoveNext() ) { co.stack.Pop(); continue; }
					object y = top.Current;
					if( y is IEnumerator ) { co.stack.Push( (IEnumerator)y ); continue; }
					co.waitFor = y;
					if( y is WaitForSeconds ) co.resumeAt = Time.time + ( (WaitForSeconds)y ).seconds;
					return;
				}
			}
			catch( Exception e ) { Fail( e ); }
			co.done = true;
		}
		static void ResumeCoroutines( bool endOfFrame )
		{
			foreach( Coroutine co in coroutines.ToArray() )
			{
				if( co.done || ( co.waitFor is WaitForEndOfFrame ) != endOfFrame ) continue;
				if( co.waitFor is WaitForSeconds && Time.time < co.resumeAt ) continue;
				if( co.waitFor is Coroutine && !( (Coroutine)co.waitFor ).done ) continue;
				Advance( co );
			}
			coroutines.RemoveAll( co => co.done );
		}

		// ---- physics ---------------------------------------------------------------------
		internal static List<Collider2D> Colliders()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach( GameObject go in scene )
				if( go.activeInHierarchy )
					foreach( Component c in go.components ) if( c is Collider2D && ( (Collider2D)c ).enabled ) list.Add( (Collider2D)c );
			return list;
		}
		/// <summary>Sends OnTriggerEnter2D to both objects on the frame two active colliders, one of them a trigger,
		/// begin to overlap; layer pairs that the project ignores never meet.</summary>
		static void Triggers()
		{
			List<Collider2D> cols = Colliders();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			// No Rigidbody2D is required here, unlike Unity, where a trigger message needs at
			// least one of the two objects to have one; only the entering overlap is reported,
			// with no OnTriggerStay2D or OnTriggerExit2D.
			for( int i = 0; i < cols.Count; i++ )
				for( int j = i + 1; j < cols.Count; j++ )
					if( cols[i].gameObject != cols[j].gameObject && ( cols[i].isTrigger || cols[j].isTrigger )
						&& !Physics2D.GetIgnoreLayerCollision( cols[i].gameObject.layer, cols[j].gameObject.layer ) && cols[i].Overlaps( cols[j] ) )
						now.Add( ( cols[i], cols[j] ) );
			foreach( var pair in now )
				if( !touching.Contains( pair ) )
				{
					if( !pair.Item1.destroyed ) pair.Item1.gameObject.SendMessage( "OnTriggerEnter2D", pair.Item2 );
					if( !pair.Item2.destroyed ) pair.Item2.gameObject.SendMessage( "OnTriggerEnter2D", pair.Item1 );
				}
			touching.Clear();
			touching.UnionWith( now );
		}
	}
}
