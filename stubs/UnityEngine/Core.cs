// Stand-in for Unity's object model: Object (destroyed objects compare equal to null), GameObject with its
// active flags and components, Component, Transform (2D: z rotation and scale composed), Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage( AttributeTargets.Field )]
	public class SerializeField : Attribute { }

	public class Object
	{
		internal bool destroyed;
		private string objName;
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull( Object o ) { return ReferenceEquals( o, null ) || o.destroyed; }
		public static bool operator ==( Object a, Object b )
		{
			if( IsNull( a ) || IsNull( b ) ) return IsNull( a ) && IsNull( b );
			return ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public static implicit operator bool( Object o ) { return !IsNull( o ); }
		public override bool Equals( object o ) { return o is Object ? this == (Object)o : ( o == null && destroyed ); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode( this ); }
		public override string ToString() { return name; }

		public static void Destroy( Object obj ) { Engine.Destroy( obj ); }
		public static void DontDestroyOnLoad( Object obj )
		{
			GameObject go = obj as GameObject ?? ( obj as Component )?.gameObject;
			if( go != null ) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static T Instantiate<T>( T original ) where T : Object { return (T)Engine.Instantiate( original, null, null ); }
		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation ) { return Engine.Instantiate( original, position, rotation ); }
		public static Object FindObjectOfType( Type type )
		{
			foreach( GameObject go in Engine.SceneObjects() )
				if( go.activeInHierarchy )
					foreach( Component c in go.components )
						if( type.IsInstanceOfType( c ) && !c.destroyed ) return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, isPrefab, keepOnLoad, pendingDestroy;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; internal set; }

		public GameObject() : this( "New Game Object" ) { }
		public GameObject( string name )
		{
			this.name = name;
			transform = new Transform();
			Attach( transform );
			Engine.Register( this );
		}
		internal GameObject( string name, bool raw ) { this.name = name; }

		internal void Attach( Component c ) { c.gameObject = this; components.Add( c ); }

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy
		{
			get { return self && !destroyed && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); }
		}
		public void SetActive( bool value )
		{
			if( self == value ) return;
			List<GameObject> tree = transform.Tree();
			List<bool> before = tree.ConvertAll( g => g.activeInHierarchy );
			self = value;
			for( int i = 0; i < tree.Count; i++ )
				if( before[i] != tree[i].activeInHierarchy ) Engine.ActiveChanged( tree[i], !before[i] );
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent( typeof( T ) ); }
		public Component AddComponent( Type type )
		{
			if( type == typeof( RectTransform ) )
			{
				RectTransform rt = new RectTransform();
				rt.CopyFrom( transform );
				components[components.IndexOf( transform )] = rt;
				rt.gameObject = this;
				transform = rt;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance( type, true );
			Attach( c );
			Engine.Added( c );
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent( typeof( T ) ); }
		public Component GetComponent( Type type )
		{
			foreach( Component c in components ) if( type.IsInstanceOfType( c ) && !c.destroyed ) return c;
			return null;
		}
		public Component GetComponent( string type )
		{
			foreach( Component c in components ) if( c.GetType().Name == type && !c.destroyed ) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			// Inactive objects are searched too, unlike Unity's GetComponentsInChildren<T>(),
			// which by default leaves out components on inactive GameObjects.
			foreach( GameObject g in transform.Tree() ) foreach( Component c in g.components ) if( c is T ) found.Add( (T)(object)c );
			return found.ToArray();
		}

		/// <summary>Calls the named method (private ones too) on every script of this object, as Unity's SendMessage does.</summary>
		public void SendMessage( string methodName, object value = null )
		{
			// A method name that no script defines is skipped in silence, unlike Unity, whose
			// SendMessage by default requires a receiver and logs an error when none has the
			// method.
			foreach( Component c in components.ToArray() )
				if( c is MonoBehaviour ) Engine.Send( c, methodName, value == null ? null : new object[] { value } );
		}

		public static GameObject Find( string name )
		{
			// The whole name is compared, so a name containing '/' does not walk down a hierarchy
			// path as it does in Unity's GameObject.Find.
			foreach( GameObject go in Engine.SceneObjects() )
				if( go.name == name && go.activeInHierarchy ) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag( string tag )
		{
			// A tag no object carries gives an empty array here, unlike Unity, which throws for a
			// tag that is not defined in the project.
			List<GameObject> found = new List<GameObject>();
			foreach( GameObject go in Engine.SceneObjects() )
				if( go.tag == tag && go.activeInHierarchy ) found.Add( go );
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent( Type type ) { return gameObject.GetComponent( type ); }
		public Component GetComponent( string type ) { return gameObject.GetComponent( type ); }
		public void SendMessage( string methodName, object value = null ) { gameObject.SendMessage( methodName, value ); }
	}

	public class Behaviour : Component
	{
		private bool on = true;
		internal bool enabledRaw { get { return on; } set { on = value; } }
		public bool enabled
		{
			get { return on; }
			set
			{
				if( on == value ) return;
				on = value;
				if( gameObject.activeInHierarchy && this is MonoBehaviour ) Engine.Send( this, value ? "OnEnable" : "OnDisable", null );
			}
		}
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object waitFor;
		internal float resumeAt;
		internal bool done;
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds( float seconds ) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine( IEnumerator routine ) { return Engine.StartCoroutine( this, routine ); }
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		internal float localAngle;

		internal void CopyFrom( Transform t )
		{
			parentT = t.parentT;
			if( parentT != null ) parentT.children[parentT.children.IndexOf( t )] = this;
			children.AddRange( t.children );
			foreach( Transform c in children ) c.parentT = this;
			localPosition = t.localPosition; localScale = t.localScale; localAngle = t.localAngle;
		}

		public Transform parent { get { return parentT; } set { SetParent( value ); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild( int i ) { return children[i]; }

		public void SetParent( Transform p ) { SetParent( p, true ); }
		public void SetParent( Transform p, bool worldPositionStays )
		{
			Vector3 pos = position, scale = lossyScale;
			float angle = WorldAngle;
			bool wasActive = gameObject.activeInHierarchy;
			if( parentT != null ) parentT.children.Remove( this );
			parentT = p;
			if( p != null ) p.children.Add( this );
			if( worldPositionStays )
			{
				position = pos;
				localAngle = angle - ( p == null ? 0 : p.WorldAngle );
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3( Div( scale.x, ps.x ), Div( scale.y, ps.y ), Div( scale.z, ps.z ) );
			}
			if( wasActive != gameObject.activeInHierarchy )
				foreach( GameObject g in Tree() ) Engine.ActiveChanged( g, !wasActive );
		}
		static float Div( float a, float b ) { return b == 0 ? a : a / b; }

		internal float WorldAngle { get { return localAngle + ( parentT == null ? 0 : parentT.WorldAngle ); } }
		public Quaternion rotation
		{
			get { return Quaternion.Euler( 0, 0, WorldAngle ); }
			set { localAngle = value.z - ( parentT == null ? 0 : parentT.WorldAngle ); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { localAngle = value.z - ( parentT == null ? 0 : parentT.WorldAngle ); } }
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale( parentT.lossyScale, localScale ); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint( localPosition ); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint( value ); }
		}
		public Vector3 TransformPoint( Vector3 p ) { return position + rotation * Vector3.Scale( lossyScale, p ); }
		public Vector3 InverseTransformPoint( Vector3 p )
		{
			Vector3 v = Quaternion.Euler( 0, 0, -WorldAngle ) * ( p - position ), s = lossyScale;
			return new Vector3( Div( v.x, s.x ), Div( v.y, s.y ), Div( v.z, s.z ) );
		}
		/// <summary>Moves along the object's own axes (Space.Self), as Unity's Translate does.</summary>
		public void Translate( Vector3 translation ) { position = position + rotation * translation; }

		/// <summary>A direct child by name (a path "a/b" walks down), active or not.</summary>
		public Transform FindChild( string name )
		{
			Transform t = this;
			foreach( string part in name.Split( '/' ) )
			{
				t = t.children.Find( c => c.gameObject.name == part && !c.gameObject.destroyed );
				if( t == null ) return null;
			}
			return t;
		}

		/// <summary>This object and everything under it, parents first.</summary>
		internal List<GameObject> Tree()
		{
			List<GameObject> list = new List<GameObject> { gameObject };
			foreach( Transform c in children.ToArray() ) list.AddRange( c.Tree() );
			return list;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
