using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 画面ワイプ処理オブジェクトクラス[extends MonoBehaviour].
/// </summary>
[ Serializable ]
public class ScreenWipe : MonoBehaviour
{
	/// <summary>
	/// A single pixel stretched over the whole screen; its color and alpha are the fade.
	/// </summary>
	[ SerializeField ] private Texture2D fade_texture;

	/// <summary>
	/// Real time is used so fades keep running even when Time.timeScale is 0.
	/// </summary>
	private float delta_realtime;
	private float before_realtime;

	/// <summary>
	/// 描画ON/OFF
	/// </summary>
	[ SerializeField ] protected bool isVisible;

	/// <summary>
	/// 画面を開く状態を保存する.
	/// </summary>
	[ SerializeField ] private bool isOpen;

	/// <summary>
	/// 現在の指定色.
	/// </summary>
	[ SerializeField ] public MoveColor wipe_color = new MoveColor( Color.black );

	/// <summary>
	/// 現在の移動位置.
	/// </summary>
	[ SerializeField ] private MoveFloat transition = new MoveFloat();

	/// <summary>
	/// 描画開始直後に処理を行う.
	/// </summary>
	private void Awake()
	{
		// 画面を塗りつぶすためのテクスチャ
		fade_texture = new Texture2D( 1, 1, TextureFormat.ARGB32, false, true );

		// 一色の場合
		ApplyColor();
	}

	/// <summary>
	/// 初期化処理を行う.
	/// </summary>
	private void Start()
	{
		// クリア
		Clear();

		// Sets the baseline so the first Update does not measure the time since startup as one
		// frame.
		before_realtime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// 毎フレーム実行処理.
	/// </summary>
	private void Update()
	{
		// 経過時間取得
		float now_realtime = Time.realtimeSinceStartup;

		// 経過時間取得
		delta_realtime = now_realtime - before_realtime;

		// 経過時間が０未満になったとき
		if( delta_realtime < 0 )
		{
			// Keeps the tweens from running backwards if the measured delta ever goes negative.
			delta_realtime = 0;
		}
			
		before_realtime = now_realtime;

		// 移動
		bool update_transition = transition.Update( delta_realtime );

		// 色の移動
		bool update_wipe_color = wipe_color.Update( delta_realtime );

		// テクスチャ更新
		if( update_transition || update_wipe_color )
		{
			// The texture is rebuilt only when something changed, since Apply uploads to the GPU.
			ApplyColor();
		}	
	}

	/// <summary>
	/// 描画処理
	/// </summary>
	private void OnGUI()
	{
		// テクスチャーが設定されている場合
		if( fade_texture != null )
		{
			// Drawn while opening, while open, or while still fading out, because IsOpen stays
			// true until transition reaches 0.
			if( IsOpen() && IsVisible() )
			{
				GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), fade_texture );
			}
		}
	}

	/// <summary>
	/// クリア.
	/// </summary>
	public void Clear()
	{		
		// 非表示
		Hide();

		// 時間0で閉じる
		Close( 0, null );
	}

	/// <summary>
	/// 表示設定.
	/// </summary>
	/// <param name="isVisible">表示.</param>
	public void SetVisible( bool isVisible )
	{
		this.isVisible = isVisible;
	}

	/// <summary>
	/// 表示設定.
	/// </summary>
	/// <returns>表示.</returns>
	public bool IsVisible()
	{
		return isVisible;
	}

	/// <summary>
	/// 表示.
	/// </summary>
	public void Show()
	{
		SetVisible( true );
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public void Hide()
	{
		SetVisible( false );
	}

	/// <summary>
	/// 画面を開く.
	/// </summary>
	/// <param name="name">open時に識別する名称.</param>
	/// <param name="effect">エフェクト.</param>
	/// <param name="time_sec">時間.</param>
	/// <param name="func">補間関数.</param>
	public void Open( string name, string effect, float time_sec, Interpolate.Func func )
	{
		// The name and effect arguments are ignored; only the time and curve are used.
		Open( time_sec, func );
	}

	/// <summary>
	/// 画面を閉じる.
	/// </summary>
	/// <param name="effect">エフェクト.</param>
	/// <param name="time_sec">時間.</param>
	/// <param name="func">補間関数.</param>
	public void Close( string effect,  float time_sec, Interpolate.Func func )
	{
		Close( time_sec, func );
	}

	/// <summary>
	/// 画面を開く.
	/// </summary>
	/// <param name="time_sec">時間（s）.</param>
	/// <param name="func">補間関数.</param>
	public void Open( float time_sec=0, Interpolate.Func func=null )
	{
		// transition runs from 0 (closed) to 1 (open) and scales the wipe color's alpha.
		transition.MoveTo( 1.0f, time_sec, func );

		isOpen = true;

		ApplyColor();
	}

	/// <summary>
	/// 画面を閉じる.
	/// </summary>
	/// <param name="time_sec">時間（s）.</param>
	/// <param name="func">補間関数.</param>
	public void Close( float time_sec=0, Interpolate.Func func=null )
	{
		transition.MoveTo( 0.0f, time_sec, func );
		isOpen = false;

		ApplyColor();
	}

	/// <summary>
	/// 画面を開く処理中かを確認する.
	/// </summary>
	/// <returns>画面を開く処理中.</returns>
	public bool IsOpen()
	{
		// Stays true during a close tween, so the overlay remains drawn until it is fully
		// transparent.
		if( transition.IsMove() || transition.GetNowValue() > 0.0f || isOpen == true )
		{
			return true;// 動いたら、処理中
		}

		return false;	// 動いてない、処理してない
	}

	/// <summary>
	/// 移動処理中かを確認する.
	/// </summary>
	/// <returns>移動処理中.</returns>
	public bool IsMove()
	{
		// 状態変化で移動を行っていたら、処理中
		if ( transition.IsMove() )
		{
			return true;
		}

		// 画面色を変更の際の時間が経過してなかったら、処理中
		if( wipe_color.IsMove() == true )
		{
			return true;
		}

		// 動いてない、処理してない
		return false;
	}

	/// <summary>
	/// 処理をすぐに終了する.
	/// </summary>
	public void Terminate()
	{
		transition.Terminate();
		wipe_color.Terminate();
	}

	/// <summary>
	/// 移動終了待ち.
	/// </summary>
	/// <returns>Coroutine.</returns>
	public IEnumerator MoveWait()
	{
		while ( IsMove() )
		{
			// Use with StartCoroutine to wait until both the fade and the color change have
			// finished.
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// 表示色をセットする.
	/// </summary>
	/// <param name="color">表示色.</param>
	/// <param name="time_sec">時間（s）.</param>
	/// <param name="func">補間関数.</param>
	public void SetColor( Color color, float time_sec=0.0f, Interpolate.Func func=null )
	{
		// The new color is tweened from the current color, not from the previous target.
		wipe_color.MoveTo( color, time_sec, func );

		// 色を設定する
		ApplyColor();
	}

	/// <summary>
	/// テクスチャ更新処理.
	/// </summary>
	private void ApplyColor()
	{
		Color col = wipe_color.GetNowValue();
		// Example: a wipe color with alpha 0.8 at transition 0.5 gives alpha 0.4 on screen.
		col.a = Mathf.Clamp01( col.a * transition.GetNowValue() );
		fade_texture.SetPixel( 0, 0, col );
		// SetPixel has no visible effect until Apply uploads the texture.
		fade_texture.Apply();
	}
}
