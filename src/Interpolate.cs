using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 補間クラス [ 静的クラス ].
/// イージング処理.
/// </summary>
public static class Interpolate
{
	/// <summary>
	/// 補間関数の行列.
	/// </summary>
	public enum KIND
	{
		Linear		= 0,	// 線形補間.
		Sin			= 1,	// Sin移動.
		Cos			= 2,	// Cos移動.
		Parabola	= 3,	// 放物線移動.
		ParabolaR	= 4,	// 放物線移動Rev.
	}

	/// <summary>
	/// 補間関数のデリゲート.
	/// </summary>
	public delegate float Func( float f );

	/// <summary>
	/// 文字列->数値変換時のキャッシュ.
	/// </summary>
	private static Dictionary<string, int> name_cache;

	/// <summary>
	/// 補間関数を取得する.
	/// </summary>
	/// <param name="func_kind">補間関数の行列.</param>
	/// <returns>補間関数.</returns>
	public static Func GetFunc( KIND func_kind )
	{
		// Any KIND not listed falls back to Linear, so this never returns null.
		switch ( func_kind )
		{
			case KIND.Linear :	 return new Func( Linear );
			case KIND.Sin :		 return new Func( Sin );
			case KIND.Cos :		 return new Func( Cos );
			case KIND.Parabola : return new Func( Parabola );
			case KIND.ParabolaR: return new Func( ParabolaR );
		}

		return new Func( Linear );
	}

	/// <summary>
	/// 補間関数を取得する.
	/// </summary>
	/// <param name="func_name">行列の文字列.</param>
	/// <returns>補間関数.</returns>
	public static Func GetFunc( string func_name )
	{
		// Names must match exactly, case included. An unknown name falls back to Linear.
		switch ( func_name )
		{
			case "Linear" :	 return new Func( Linear );
			case "Sin" :	 return new Func( Sin );
			case "Cos" :	 return new Func( Cos );
			case "Parabola": return new Func( Parabola );
			case "ParabolaR":return new Func( ParabolaR );
		}

		return new Func( Linear );
	}

	/// <summary>
	/// 線形補間.
	/// </summary>
	/// <param name="f">現在の時間（0.0～1.0）.</param>
	/// <returns>0.0～1.0.</returns>
	public static float Linear( float f )
	{
		// Input is clamped to 0..1, so callers may pass a ratio slightly past either end.
		if ( f < 0 )
		{
			return 0.0f;
		}

		else if ( 1 < f )
		{
			return 1.0f;
		}

		return f;
	}

	/// <summary>
	/// Sin移動.
	/// </summary>
	/// <param name="f">現在の時間（0.0～1.0）.</param>
	/// <returns>0.0～1.0.</returns>
	public static float Sin( float f )
	{
		if ( f < 0 )
		{
			return 0.0f;
		}

		else if ( 1 < f )
		{
			return 1.0f;
		}

		// Ease-out curve: fast at the start, slow near the end. At f = 0.5 it gives about 0.707.
		return Mathf.Sin( ( 0.5f * Mathf.PI ) * f );
	}

	/// <summary>
	/// Cos移動.
	/// </summary>
	/// <param name="f">現在の時間（0.0～1.0）.</param>
	/// <returns>0.0～1.0.</returns>
	public static float Cos( float f )
	{
		if ( f < 0 )
		{
			return 0.0f;
		}

		else if ( 1 < f )
		{
			return 1.0f;
		}

		// Ease-in curve: slow at the start, fast near the end. At f = 0.5 it gives about 0.293.
		return 1.0f - Mathf.Cos( ( 0.5f * Mathf.PI ) * f );
	}

	/// <summary>
	/// 放物線移動.
	/// </summary>
	/// <param name="f">現在の時間（0.0～1.0）.</param>
	/// <returns>0.0～1.0.</returns>
	public static float Parabola( float f )
	{
		// Only the upper end is clamped: f at or above 1 returns 1. At f = 0.5 it gives 0.25.
		if ( f < 1.0f )
		{
			return f * f;
		}

		return 1.0f;
	}

	/// <summary>
	/// 放物線移動Rev
	/// </summary>
	/// <param name="f">現在の時間（0.0～1.0）.</param>
	/// <returns>0.0～1.0.</returns>
	public static float ParabolaR( float f )
	{
		if ( f < 1.0f )
		{
			// Mirror of Parabola, decelerating toward the end. At f = 0.5 it gives 0.75.
			return 1.0f - ( 1.0f - f ) * ( 1.0f - f );
		}

		return 1.0f;
	}
}
