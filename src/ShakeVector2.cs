/*
 * Produces a shake offset by chaining short MoveVector2 moves. StartShake stores the parameters,
 * and Update starts the next leg each time a move ends: alternating between plus and minus level
 * on one axis, or heading to a random point within level on both axes. After the set time, or on
 * StopShake, the offset eases back to zero over speed seconds. Callers read the offset through
 * GetVector after calling Update each frame.
 */
using UnityEngine;
using System;

// Vector2の振動のオブジェクトの連結
[ Serializable ]
public class ShakeVector2
{
	// 振動のタイプ
	public enum TYPE
	{
		SHAKE_X,
		SHAKE_Y,
		SHAKE_XY,
	}

	// 振動制御格納
	[ SerializeField ] private bool		isShake;
	[ SerializeField ] private TYPE		shake_type;
	[ SerializeField ] private float	shake_level;
	[ SerializeField ] private float	shake_speed;
	[ SerializeField ] private float	shake_time;
	[ SerializeField ] private float	shake_time_now = 0;
	[ SerializeField ] private MoveVector2 shake_vector = new MoveVector2();

	/// <summary>
	/// 振動開始.
	/// </summary>
	/// <param name="type">振動タイプ.</param>
	/// <param name="level">振動レベル.</param>
	/// <param name="speed">速度.</param>
	/// <param name="time">振動時間(単位は「秒」、0を設定すると無限)</param>
	public void StartShake( TYPE type, float level, float speed, float time )
	{
		// A non-positive speed would make every MoveTo complete instantly, so the shake is refused
		// and any running shake is stopped.
		if( speed <= 0 )
		{
			Debug.LogWarning( "振動速度は0より大きな値を設定してください。" );

			StopShake();

			return;
		}

		shake_type	= type;
		shake_level	= level;
		shake_speed	= speed;
		shake_time	= time;
		shake_time_now = 0;

		isShake = true;
	}

	/// <summary>
	/// 振動を止める.
	/// </summary>
	public void StopShake()
	{
		// Eases back to zero over one leg's duration; if speed was never set it is 0 and the
		// return is immediate.
		shake_vector.MoveTo( Vector2.zero, shake_speed );

		isShake = false;
	}

	/// <summary>
	/// 振動中か.
	/// </summary>
	/// <returns>trueなら振動中.</returns>
	public bool IsShake()
	{
		return isShake;
	}

	/// <summary>
	/// 現在のベクトルを取得する.
	/// </summary>
	/// <returns>現在のベクトル.</returns>
	public Vector2 GetVector()
	{
		return shake_vector.GetNowValue();
	}

	/// <summary>
	/// 毎フレーム処理.
	/// </summary>
	/// <param name="dt">delta time.</param>
	/// <returns>現在処理中ならtrue.</returns>
	public bool Update( float dt )
	{
		// 座標移動の移動
		bool is_move = shake_vector.Update( dt );

		// 振動
		if( isShake == true )
		{
			shake_time_now += dt;

			// 時間が過ぎたら、停止
			if( shake_time > 0 && shake_time_now >= shake_time  )
			{
				// A time of 0 means endless, because the check applies only to a positive time;
				// with time 1 and dt 0.4, the shake stops on the third Update.
				StopShake();
			}

			// 移動終了だったら、振動処理行う
			else if( is_move == false )
			{
				Vector2 v = shake_vector.GetNowValue();
				switch( shake_type )
				{
				case TYPE.SHAKE_X :

					// 現在値がプラスだったらマイナスの方向にいって、マイナスだったらプラスの方向
					if( v.x >= 0 )
					{
						// Each leg crosses to the other side: with level 2, the offset goes from 0
						// to -2, then +2, then -2, each over speed seconds.
						shake_vector.MoveTo( new Vector2( -shake_level, 0 ), shake_speed );
					}
					else
					{
						shake_vector.MoveTo( new Vector2( shake_level, 0 ), shake_speed );
					}

					break;

				case TYPE.SHAKE_Y :

					// 現在値がプラスだったらマイナスの方向にいって、マイナスだったらプラスの方向
					if( v.y >= 0 )
					{
						shake_vector.MoveTo( new Vector2( 0, -shake_level ), shake_speed );
					}
					else
					{
						shake_vector.MoveTo( new Vector2( 0, shake_level ), shake_speed );
					}
					break;

				case TYPE.SHAKE_XY :

					// Each leg targets a new random point in a square from -level to +level on
					// both axes.
					Vector2 next_pos = new Vector2( UnityEngine.Random.Range( -shake_level, shake_level ), UnityEngine.Random.Range( -shake_level, shake_level ) );

					shake_vector.MoveTo( next_pos, shake_speed );

					break;
				}

				// 移動開始
				is_move = true;
			}
		}

		// 移動中か状態を送り返す
		return is_move;
	}
}
