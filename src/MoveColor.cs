using UnityEngine;
using System;

// 色と移動のオブジェクトの連結
[ Serializable ]
public class MoveColor
{
	// コンストラクタ.
	public MoveColor( Color value=new Color(), float time_sec=0.0f, Interpolate.Func func=null )
	{
		// With the default time of 0, construction snaps straight to the given value with no
		// tween.
		MoveTo( value, time_sec, func );
	}

	// 移動制御格納
	[ SerializeField ] private float	target_time		= 0;
	[ SerializeField ] private float	now_time		= 0;
	[ SerializeField ] private bool		isMove			= false;
	[ SerializeField ] private bool		isPause			= false;
	[ SerializeField ] private Color	now_value		= new Color();
	[ SerializeField ] private Color	target_value	= new Color();
	[ SerializeField ] private Color 	before_value	= new Color();

	// 移動関数
	[ SerializeField ] private Interpolate.Func intp_Func = new Interpolate.Func( Interpolate.Linear );

	/// <summary>
	/// 補間関数を設定する.
	/// </summary>
	/// <param name="func">補間関数.</param>
	public void SetInterpolateFunction( Interpolate.Func func )
	{
		if( func == null )
		{
			return;
		}

		intp_Func = func;
	}

	/// <summary>
	/// 移動を開始する.
	/// </summary>
	/// <param name="value">到達目標地点.</param>
	/// <param name="time_sec">到達にかかる時間.</param>
	/// <param name="func">補間関数.</param>
	public void MoveTo( Color value=new Color(), float time_sec=0.0f, Interpolate.Func func=null )
	{
		SetInterpolateFunction( func );

		// A new move starts from the current value, so retargeting mid-move continues without a
		// jump.
		before_value = now_value;
		target_value = value;
		target_time = time_sec;
		now_time	= 0;

		// 移動時間が経過している場合
		if( time_sec <= 0.0f )
		{
			// A time of zero or less jumps straight to the target and leaves isMove false.
			Terminate();	// 移動を即座に完了させる

			return;			// 移動処理は行わない
		}

		// 移動開始
		isMove = true;
	}

	/// <summary>
	/// 座標を取る.
	/// </summary>
	/// <returns>現在の座標.</returns>
	public Color GetNowValue()
	{
		return now_value;
	}

	/// <summary>
	/// 到達点を取得する.
	/// </summary>
	/// <returns>到達点.</returns>
	public Color GetTargetValue()
	{
		return target_value;
	}

	/// <summary>
	/// 移動前の座標を取得する.
	/// </summary>
	/// <returns>移動前の座標.</returns>
	public Color GetBeforeValue()
	{
		return before_value;
	}

	/// <summary>
	/// 移動中か.
	/// </summary>
	/// <returns>移動中.</returns>
	public bool IsMove()
	{
		return isMove;
	}

	/// <summary>
	/// 一時停止/再開.
	/// </summary>
	/// <param name="isPause">一時停止.</param>
	public void SetPause( bool isPause )
	{
		this.isPause = isPause;
	}

	/// <summary>
	/// 一時停止か.
	/// </summary>
	/// <returns>一時停止中.</returns>
	public bool IsPause()
	{
		return isPause;
	}

	/// <summary>
	/// 移動を強制的に終了する.
	/// </summary>
	public void Terminate()
	{
		now_time  = target_time;
		now_value = target_value;

		isMove = false;
	}

	/// <summary>
	/// 毎フレーム処理.
	/// </summary>
	/// <param name="dt">delta time.</param>
	/// <returns>現在処理中ならtrue.</returns>
	public bool Update( float dt )
	{
		// Returns true on the frame the move finishes too, so callers still see that last update.
		bool is_move_pre = false;

		if ( isMove )
		{
			is_move_pre = true;

			if ( isPause == false )
			{
				// While paused, time stops advancing but the value is still recomputed at the same
				// point.
				now_time += dt;
			}

			// 目標タイムを越えた
			if ( (now_time) >= target_time )
			{
				Terminate();
			}
			else
			{
				// Guards the division below against a zero duration.
				if ( target_time <= 0 )
				{
					target_time = 0;
					Terminate();
				}
				else
				{
					// Each channel is blended by the eased weight. From black to white at weight
					// 0.5 this gives grey (0.5, 0.5, 0.5) with alpha blended the same way.
					now_value = before_value + ( target_value - before_value ) * intp_Func( now_time / target_time );
				}
			}
		}

		return is_move_pre;
	}
}
