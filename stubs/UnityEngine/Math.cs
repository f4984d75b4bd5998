// Stand-in for Unity's value types (vectors, quaternion, colour, rect) and Mathf/Random: only what the scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2( float x, float y ) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2( 0, 0 ); } }
		public static Vector2 operator +( Vector2 a, Vector2 b ) { return new Vector2( a.x + b.x, a.y + b.y ); }
		public static Vector2 operator -( Vector2 a, Vector2 b ) { return new Vector2( a.x - b.x, a.y - b.y ); }
		public static Vector2 operator *( Vector2 a, float d ) { return new Vector2( a.x * d, a.y * d ); }
		public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0 ); }
		public override string ToString() { return string.Format( "({0:F1}, {1:F1})", x, y ); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }
		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y + z * z ); } }
		public void Normalize()
		{
			float m = magnitude;
			if( m > 1e-5f ) { x /= m; y /= m; z /= m; } else { x = y = z = 0; }
		}
		public static float Distance( Vector3 a, Vector3 b ) { return ( a - b ).magnitude; }
		public static float Dot( Vector3 a, Vector3 b ) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Scale( Vector3 a, Vector3 b ) { return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z ); }
		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public override bool Equals( object o ) { return o is Vector3 && ( (Vector3)o ).x == x && ( (Vector3)o ).y == y && ( (Vector3)o ).z == z; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString() { return string.Format( System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z ); }
	}

	/// <summary>Rotations here are 2D: only the angle about z is kept, as the scripts only turn sprites in the plane.</summary>
	public struct Quaternion
	{
		public float z;   // degrees about the z axis
		public static Quaternion identity { get { return new Quaternion(); } }
		/// <summary>
		/// Unlike Unity, which builds a full 3D rotation from all three angles, Euler here drops x
		/// and y, so a rotation about x or y is lost.
		/// </summary>
		public static Quaternion Euler( float x, float y, float z ) { Quaternion q; q.z = z; return q; }
		public Vector3 eulerAngles { get { return new Vector3( 0, 0, Mathf.Repeat( z, 360f ) ); } }
		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			double r = q.z * Math.PI / 180.0, c = Math.Cos( r ), s = Math.Sin( r );
			return new Vector3( (float)( v.x * c - v.y * s ), (float)( v.x * s + v.y * c ), v.z );
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color( 0, 0, 0, 1 ); } }
		public static Color white { get { return new Color( 1, 1, 1, 1 ); } }
		public static Color operator +( Color x, Color y ) { return new Color( x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a ); }
		public static Color operator -( Color x, Color y ) { return new Color( x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a ); }
		public static Color operator *( Color x, float d ) { return new Color( x.r * d, x.g * d, x.b * d, x.a * d ); }
		public override string ToString() { return string.Format( "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a ); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect( float x, float y, float width, float height ) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Cos( float f ) { return (float)Math.Cos( f ); }
		public static float Acos( float f ) { return (float)Math.Acos( f ); }
		public static float Sqrt( float f ) { return (float)Math.Sqrt( f ); }
		public static float Clamp01( float v ) { return v < 0 ? 0 : v > 1 ? 1 : v; }
		/// <summary>
		/// Unlike Unity's Repeat, the result is not clamped to [0, length], so a negative length or
		/// float rounding can leave it outside that range.
		/// </summary>
		public static float Repeat( float t, float length ) { return t - (float)Math.Floor( t / length ) * length; }
	}

	/// <summary>Unity's Random: Range(float) includes both ends, Range(int) leaves out the upper bound.</summary>
	public static class Random
	{
		internal static System.Random rng = new System.Random();
		public static float Range( float min, float max ) { return min + (float)rng.NextDouble() * ( max - min ); }
		public static int Range( int min, int max ) { return max <= min ? min : rng.Next( min, max ); }
	}
}
