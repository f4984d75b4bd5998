// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): Text, Image, Button, Toggle,
// InputField, Scrollbar and the events the example wires to the scripts' methods. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>( T0 arg0 );

	/// <summary>Listeners are kept as target and method, so that a copy made by Instantiate calls the copied target.</summary>
	public abstract class UnityEventBase
	{
		protected List<KeyValuePair<object, MethodInfo>> calls = new List<KeyValuePair<object, MethodInfo>>();
		protected void Add( Delegate d ) { calls.Add( new KeyValuePair<object, MethodInfo>( d.Target, d.Method ) ); }
		protected void Call( object[] args )
		{
			foreach( KeyValuePair<object, MethodInfo> c in calls.ToArray() )
			{
				if( c.Key is Object && (Object)c.Key == null ) continue;
				try { c.Value.Invoke( c.Key, c.Value.GetParameters().Length == 0 ? null : args ); }
				catch( TargetInvocationException e ) { Engine.Errors.Add( e.InnerException ); Console.WriteLine( "Exception: " + e.InnerException ); }
			}
		}
		internal UnityEventBase CloneFor( Func<object, object> remap )
		{
			UnityEventBase copy = (UnityEventBase)MemberwiseClone();
			copy.calls = calls.ConvertAll( c => new KeyValuePair<object, MethodInfo>( remap( c.Key ), c.Value ) );
			return copy;
		}
	}
	public class UnityEvent : UnityEventBase
	{
		public void AddListener( UnityAction call ) { Add( call ); }
		public void Invoke() { Call( null ); }
	}
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener( UnityAction<T0> call ) { Add( call ); }
		public void AddListener( UnityAction call ) { Add( call ); }
		public void Invoke( T0 arg0 ) { Call( new object[] { arg0 } ); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}
	public class Text : Graphic
	{
		public string text = "";
	}
	public class Image : Graphic
	{
		public Sprite sprite;
		Sprite over;
		/// <summary>Falls back to sprite when no override is set, as Unity's does.</summary>
		public Sprite overrideSprite { get { return over != null ? over : sprite; } set { over = value; } }
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }
		public Sprite pressedSprite { get; set; }
		public Sprite disabledSprite { get; set; }
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public SpriteState spriteState { get; set; }
		public Image image { get { return GetComponent<Image>(); } }
	}
	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}
	public class Toggle : Selectable
	{
		bool on = true;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		/// <summary>Setting a different value raises onValueChanged.</summary>
		public bool isOn { get { return on; } set { if( on == value ) return; on = value; onValueChanged.Invoke( value ); } }
	}
	public class InputField : Selectable
	{
		public string text = "";
		public UnityEvent<string> onEndEdit = new UnityEvent<string>();
	}
	public class Scrollbar : Selectable
	{
		float v;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		public float value { get { return v; } set { if( v == value ) return; v = value; onValueChanged.Invoke( value ); } }
	}
}
