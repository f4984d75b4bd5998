// Stand-in for Unity's engine components and assets: Camera (orthographic), renderers, materials, sprites and
// textures (blank placeholders, nothing is drawn), AudioSource (prints each sound it starts), 2D colliders,
// the animator (ends effect clips), and GUI (a renderer: no drawing here).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public static Camera main
		{
			get
			{
				// Unlike Unity, which returns the first enabled camera tagged MainCamera, this
				// does not check whether the Camera component itself is enabled.
				foreach( GameObject go in GameObject.FindGameObjectsWithTag( "MainCamera" ) )
				{
					Camera c = go.GetComponent<Camera>();
					if( c != null ) return c;
				}
				return null;
			}
		}
		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }
		public Vector3 ScreenToWorldPoint( Vector3 p )
		{
			Vector3 c = transform.position;
			return new Vector3( c.x + ( p.x - Screen.width / 2f ) * UnitsPerPixel, c.y + ( p.y - Screen.height / 2f ) * UnitsPerPixel, c.z + p.z );
		}
		public Vector3 WorldToViewportPoint( Vector3 p )
		{
			Vector3 c = transform.position;
			return new Vector3( ( p.x - c.x ) / ( UnitsPerPixel * Screen.width ) + 0.5f, ( p.y - c.y ) / ( orthographicSize * 2f ) + 0.5f, p.z - c.z );
		}
	}

	public class Texture : Object { }
	public enum TextureFormat { ARGB32, RGBA32 }
	public class Texture2D : Texture
	{
		Color[] pixels;
		int width;
		public Texture2D() : this( 1, 1, TextureFormat.ARGB32, false, false ) { }
		public Texture2D( int width, int height, TextureFormat format, bool mipmap, bool linear ) { this.width = width; pixels = new Color[width * height]; }
		public void SetPixel( int x, int y, Color color ) { pixels[y * width + x] = color; }
		/// <summary>
		/// Empty in this stub; in Unity, Apply uploads the pixels set so far to the GPU.
		/// </summary>
		public void Apply() { }
	}
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		/// <summary>
		/// The property name is ignored and the main texture offset is always set, unlike Unity,
		/// where each name addresses its own texture.
		/// </summary>
		public void SetTextureOffset( string property, Vector2 offset ) { mainTextureOffset = offset; }
	}

	public class Renderer : Component
	{
		public Material[] materials = { new Material { name = "Default" } };
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			// isPlaying stays true until Stop, even for a clip that does not loop, unlike Unity,
			// where it turns false once the clip ends.
			isPlaying = clip != null;
			if( clip != null && !mute ) Console.WriteLine( "[sound] " + ( loop ? "bgm " : "play " ) + clip.name );
		}
		public void Stop() { isPlaying = false; }
		public void PlayOneShot( AudioClip c, float volumeScale )
		{
			if( c != null && !mute ) Console.WriteLine( "[sound] se " + c.name );
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;
		public Vector3 Center { get { return transform.TransformPoint( offset ); } }
		public abstract bool OverlapPoint( Vector2 p );
		/// <summary>Half extents of the world bounds (a circle as its square), used against boxes.</summary>
		internal abstract Vector2 Half { get; }
		internal bool Overlaps( Collider2D o )
		{
			CircleCollider2D a = this as CircleCollider2D, b = o as CircleCollider2D;
			Vector3 d = Center - o.Center;
			d.z = 0;
			if( a != null && b != null ) return d.magnitude <= a.WorldRadius + b.WorldRadius;
			if( a != null || b != null )
			{
				CircleCollider2D c = a ?? b;
				Collider2D box = a != null ? o : this;
				Vector3 cc = c.Center, bc = box.Center;
				float nx = Math.Max( bc.x - box.Half.x, Math.Min( cc.x, bc.x + box.Half.x ) );
				float ny = Math.Max( bc.y - box.Half.y, Math.Min( cc.y, bc.y + box.Half.y ) );
				return new Vector3( cc.x - nx, cc.y - ny, 0 ).magnitude <= c.WorldRadius;
			}
			return Math.Abs( d.x ) <= Half.x + o.Half.x && Math.Abs( d.y ) <= Half.y + o.Half.y;
		}
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max( Math.Abs( s.x ), Math.Abs( s.y ) ); } }
		internal override Vector2 Half { get { return new Vector2( WorldRadius, WorldRadius ); } }
		public override bool OverlapPoint( Vector2 p ) { Vector3 c = Center; return new Vector3( p.x - c.x, p.y - c.y, 0 ).magnitude <= WorldRadius; }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2( 1, 1 );
		internal override Vector2 Half { get { Vector3 s = transform.lossyScale; return new Vector2( Math.Abs( size.x * s.x ) / 2, Math.Abs( size.y * s.y ) / 2 ); } }
		public override bool OverlapPoint( Vector2 p ) { Vector3 c = Center; return Math.Abs( p.x - c.x ) <= Half.x && Math.Abs( p.y - c.y ) <= Half.y; }
	}

	/// <summary>Stand-in for the animator: plays no clip, but sends the clip's end event "OnAnimationFinish"
	/// to its object once clipLength seconds of game time have passed while it is active.</summary>
	public class Animator : MonoBehaviour
	{
		public float clipLength = 0.5f;
		float played;
		void Update()
		{
			if( played >= clipLength ) return;
			played += Time.deltaTime;
			if( played >= clipLength ) gameObject.SendMessage( "OnAnimationFinish" );
		}
	}

	/// <summary>Immediate-mode GUI: a renderer, so nothing is drawn here.</summary>
	public static class GUI
	{
		public static void DrawTexture( Rect position, Texture image ) { }
	}
}
