/*
 * Plays game sound effects and background music from one object that survives scene loads. Init
 * loads each clip from Resources into arrays indexed by the SE and BGM enum values and adds the
 * AudioSource components. Each public play or stop method calls Init first, so it works even
 * before Start runs. Looped SE and BGM volumes follow MoveFloat fades. Update advances those fades
 * in real time and copies them onto their sources each frame, along with mute flags read from the
 * saved options. current_se_loop and current_bgm record what is playing, so a repeated request for
 * the same looped sound is ignored.
 */
using UnityEngine;

// サウンドマネージャ
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	// SE データリスト
	public enum SE
	{
		/// <summary>
		/// Index 0 of the clip array: Init loads nothing for it, so playing Null only logs the
		/// missing-data warning.
		/// </summary>
		Null = 0,

		Decide,				// 決定
		Cencel,				// キャンセル
		Tap_Normal,			// タップ(通常)
		Tap_Sand,			// タップ(砂)
		Tap_GlassBall,		// タップ(ガラス玉)
		Pickup_Normal,		// アイテム獲得(通常＆NICE)
		DUMMY,				//テスト再生用
		Tap_Critical,		// タップクリティカル
		Toggle,				// バトル時のトグルボタン配置
		ItemUse,			// アイテム使用時
		Error,				// エラー
		ExcavationObjOpen,	// 発掘物を開いた時
		Tap_NoReaction,		// タップ可能かどうかのエリア(タップ可能場所)
		Tap_ItemNormal,		// タップアイテム(通常)
		Tap_ItemCritical,	// タップアイテム(クリティカル)
		ScrollBarSlide,		// スクロールバー操作時
		OpenDialog,			// ダイアログ開く時
		ItemInvocation,		// ガチャ時のアイテム召喚演出
		Pickup_Better,		// アイテム獲得(BETTER)
		Pickup_Best,		// アイテム獲得(BEST)
	}

	// BGM データリスト
	public enum BGM
	{
		/// <summary>
		/// Index 0 of the BGM clip array stays empty, so PlayBgm(Null) only logs a warning.
		/// </summary>
		Null = 0,

		BGM01,	// 通常(集落)
		BGM02,	// ボス戦
		BGM03,	// 戦闘
		BGM04,	// ショップ
	}

	// SE再生チャンネル
	public enum SE_SLOT
	{
		/// <summary>
		/// Each value selects its own AudioSource in play_se_one, so a new sound on a slot cuts off
		/// the previous one on that slot.
		/// </summary>
		DEMON = 0,		// タップ時に出現する悪魔
		BOSS_BARRIER,	// ボス戦開始時ガード
	}

	// SE データ
	private AudioClip[] clip_se = new AudioClip[System.Enum.GetNames(typeof(SE)).Length];
	// BGM データ
	private AudioClip[] clip_bgm = new AudioClip[System.Enum.GetNames(typeof(BGM)).Length];

	// その他
	private bool isInit = false;
	private float delta_realtime = 0f;	// 前フレームで計算したフレーム毎の時間
	private float before_realtime = 0f;	// Time.realtimeSinceStartup は毎フレーム呼ばれている 1秒毎に呼びすぎないようここでキャッシュ

	// SE
	private SE current_se_loop = SE.Null;		// 再生中の 継続再生するSE
	/// <summary>
	/// These AudioSource fields are reassigned in Init to components added to this GameObject; the
	/// play methods use them only after calling Init.
	/// </summary>
	private AudioSource play_se = new AudioSource();	// 再生用オーディオソース
	private AudioSource[] play_se_one = new AudioSource[System.Enum.GetNames(typeof(SE_SLOT)).Length];	// ONESHOT再生用スロット
	private AudioSource play_se_loop = new AudioSource();

	// BGM
	private AudioSource play_bgm = new AudioSource();	// BGM再生用
	private BGM current_bgm = BGM.Null;		// 再生中の BGM

	// 継続再生音の音量変更用
	private MoveFloat play_se_loop_vol = new MoveFloat(0.0f);
	// BGMの音量変更用
	private MoveFloat play_bgm_vol = new MoveFloat(0.0f);

	//
	// 初期化
	//
	void Awake ()
	{
		// A second SoundManager destroys its own GameObject, so the first one, kept across scenes
		// by DontDestroyOnLoad, stays the only one.
		if ( this != SingletonMonoBehaviour<SoundManager>.Instance ) {
			Debug.LogWarning( GetType() + "は既に作成されています。" );
			Destroy( gameObject );
			return;
		}

		// 次のシーンへ渡る
		DontDestroyOnLoad( gameObject );
	}

	//
	// オブジェクトが生成された最初のフレームで一度だけ呼ばれる
	//
	void Start ()
	{
		Init();
	}

	//
	// 毎フレーム更新
	//
	void Update ()
	{
		// There is nothing to fade until Init has created the sources.
		if ( isInit == false ) return;

		{
			// 1フレームの経過時間
			float now = Time.realtimeSinceStartup;
			// Uses Time.realtimeSinceStartup instead of Time.deltaTime, so fades run in real
			// seconds even when Time.timeScale is slowed or zero; a negative difference counts as
			// no time passed.
			delta_realtime = now - before_realtime;

			if ( delta_realtime < 0f ) delta_realtime = 0f;
			before_realtime = now;
		}
		float deltaTime = delta_realtime;

		// SEのフェード動作
		{
			play_se_loop_vol.Update( deltaTime );
			// Mute follows the saved SE option every frame, so turning it off silences the loop
			// without stopping it.
			play_se_loop.volume = Mathf.Clamp01( play_se_loop_vol.GetNowValue() * 1f );
			// ミュート状態管理
			play_se_loop.mute = !GameData.Instance.save_data.Option.GetSeState();
		}

		// BGMのフェード動作
		{
			play_bgm_vol.Update( deltaTime );
			play_bgm.volume = Mathf.Clamp01( play_bgm_vol.GetNowValue() * 1f );
			// ミュート状態管理
			play_bgm.mute = !GameData.Instance.save_data.Option.GetBgmState();
		}

		// 終わったので捨てる
		if ( play_bgm.loop == false ) {
			// Only a non-looping track ends by itself. Clearing current_bgm then makes
			// GetCurrentBGM report Null and lets a later looped PlayBgm of the same track start
			// again.
			if (
				current_bgm != BGM.Null &&
				play_bgm.isPlaying == false
			) {
				current_bgm = BGM.Null;
			}
		}
	}

	// 初期化
	public void Init ( bool isForceInit = false )
	{
		// 複数回呼び出されても初期化処理は 初回時のみ行われる
		if (
			isInit == true &&
			isForceInit == false
		) return;

		// ロード（ファイルを増やすならここで必要な分追加してください）
		clip_se[(int)SE.Decide]					= (AudioClip)Resources.Load( "SE/SE01" );
		// Each clip goes into the slot equal to its enum value. This works because both enums run
		// from 0 without gaps and the arrays are sized by their name counts (21 SE, 5 BGM).
		clip_se[(int)SE.Cencel]					= (AudioClip)Resources.Load( "SE/SE02" );
		clip_se[(int)SE.Tap_Normal]				= (AudioClip)Resources.Load( "SE/SE03" );
		clip_se[(int)SE.Tap_Sand]				= (AudioClip)Resources.Load( "SE/SE04" );
		clip_se[(int)SE.Tap_GlassBall]			= (AudioClip)Resources.Load( "SE/SE05" );
		clip_se[(int)SE.Pickup_Normal]			= (AudioClip)Resources.Load( "SE/SE06" );
		clip_se[(int)SE.DUMMY]					= (AudioClip)Resources.Load( "SE/SE07" );
		clip_se[(int)SE.Tap_Critical]			= (AudioClip)Resources.Load( "SE/SE08" );
		clip_se[(int)SE.Toggle]					= (AudioClip)Resources.Load( "SE/SE09" );
		clip_se[(int)SE.ItemUse]				= (AudioClip)Resources.Load( "SE/SE10" );
		clip_se[(int)SE.Error]					= (AudioClip)Resources.Load( "SE/SE11" );
		clip_se[(int)SE.ExcavationObjOpen]		= (AudioClip)Resources.Load( "SE/SE12" );
		clip_se[(int)SE.Tap_NoReaction]			= (AudioClip)Resources.Load( "SE/SE13" );
		clip_se[(int)SE.Tap_ItemNormal]			= (AudioClip)Resources.Load( "SE/SE14" );
		clip_se[(int)SE.Tap_ItemCritical]		= (AudioClip)Resources.Load( "SE/SE15" );
		clip_se[(int)SE.ScrollBarSlide]			= (AudioClip)Resources.Load( "SE/SE16" );
		clip_se[(int)SE.OpenDialog]				= (AudioClip)Resources.Load( "SE/SE17" );
		clip_se[(int)SE.ItemInvocation]			= (AudioClip)Resources.Load( "SE/SE18" );
		clip_se[(int)SE.Pickup_Better]			= (AudioClip)Resources.Load( "SE/SE19" );
		clip_se[(int)SE.Pickup_Best]			= (AudioClip)Resources.Load( "SE/SE20" );

		clip_bgm[(int)BGM.BGM01]				= (AudioClip)Resources.Load( "BGM/motif01" );
		clip_bgm[(int)BGM.BGM02]				= (AudioClip)Resources.Load( "BGM/motif02" );
		clip_bgm[(int)BGM.BGM03]				= (AudioClip)Resources.Load( "BGM/motif03" );
		clip_bgm[(int)BGM.BGM04]				= (AudioClip)Resources.Load( "BGM/motif04" );

		// 再生用オーディオソースを作る
		play_se = gameObject.AddComponent<AudioSource>();

		// One source per SE_SLOT value; a slot added to the enum needs its own AddComponent here,
		// or its entry in play_se_one stays unset.
		play_se_one[(int)SE_SLOT.DEMON] = gameObject.AddComponent<AudioSource>();
		play_se_one[(int)SE_SLOT.BOSS_BARRIER] = gameObject.AddComponent<AudioSource>();
		// With isForceInit true this block runs again and adds new AudioSources; the fields point
		// at the new ones and the earlier components stay on the GameObject.
		play_se_loop = gameObject.AddComponent<AudioSource>();
		// ミュートを切る
		play_se_loop.mute = false;

		play_bgm = gameObject.AddComponent<AudioSource>();
		// ミュートを切る
		play_bgm.mute = false;

		// 1秒毎に呼びすぎないようキャッシュ
		before_realtime = Time.realtimeSinceStartup;

		// 初期化完了
		isInit = true;
	}

	//
	// SE再生（OneShot）
	// ※ループ再生はできません。「PlaySe_Loop」をお使いください。
	//
	public void PlaySe_OneShot ( SE se, float volume = 1f )
	{
		// Init does nothing after the first call, so this only matters when a sound is requested
		// before Start.
		Init();

		// サウンドがオフの場合ば再生しない
		if ( GameData.Instance.save_data.Option.SE == 0 )
		{
			// 鳴らないだけ
			return;
		}

		// 再生するサウンドを取得
		AudioClip snd_data = clip_se[(int)se];
		
		// サウンドデータがない場合は再生しない
		if ( snd_data == null )
		{
			Debug.LogWarning( "サウンドデータがnullです。", this );
			return;
		}

		// 重ねて再生しても 再生音が小さくなるだけ
		// PlayOneShot layers sounds on the one source instead of cutting off the sound already
		// playing.
		play_se.PlayOneShot(
			snd_data,
			Mathf.Clamp01( 1f * volume )
		);
	}

	public void PlaySe_OneShot ( SE_SLOT slot, SE se, float volume = 1f )
	{
		Init();

		// The slot is stopped and cleared before the option and clip checks, so every call
		// silences the slot's previous sound even when nothing new plays.
		play_se_one[(int)slot].Stop();
		play_se_one[(int)slot].clip = null;

		// サウンドがオフの場合ば再生しない
		if ( GameData.Instance.save_data.Option.SE == 0 )
		{
			// 鳴らないだけ
			return;
		}

		// 再生するサウンドを取得
		AudioClip snd_data = clip_se[(int)se];
		
		// サウンドデータがない場合は再生しない
		if ( snd_data == null )
		{
			Debug.LogWarning( "サウンドデータがnullです。", this );
			return;
		}

		// Unlike the shared source above, Play restarts this slot's single source, so only one
		// sound per slot is heard at a time.
		play_se_one[(int)slot].volume = Mathf.Clamp01( 1f * volume );
		play_se_one[(int)slot].clip = snd_data;
		play_se_one[(int)slot].loop = false;
		play_se_one[(int)slot].Play();
	}

	//
	// SE再生（Loop）
	// ※PlaySe_OneShotと違い、重複して鳴らすことはできません。
	//
	public void PlaySe_Loop ( SE se, float volume = 1f, float time_sec = 0f )
	{
		Init();

		// すでに再生中のサウンドと同じ場合は新しく再生しない
		if ( current_se_loop == se ) return;

		// すでに再生中のサウンドがあれば停止する
		StopSe_Loop();

		// 再生するサウンドを取得
		AudioClip snd_data = clip_se[(int)se];
		
		// サウンドデータがない場合は再生しない
		if ( snd_data == null )
		{
			// StopSe_Loop has already run, so a missing clip leaves no loop playing and
			// current_se_loop at Null.
			Debug.LogWarning( "サウンドデータがnullです。 : " + se.ToString(), this );
			return;
		}

		// Jumps to zero first so the fade starts from silence; with time_sec 0 the second call
		// sets the given volume straight away.
		play_se_loop_vol.MoveTo( 0f, 0f );
		play_se_loop_vol.MoveTo( volume, time_sec );
		play_se_loop.volume = Mathf.Clamp01( play_se_loop_vol.GetNowValue() * 1f );
		play_se_loop.clip = snd_data;
		play_se_loop.loop = true;
		// No SE option check happens here: the loop starts even with sound effects off, and Update
		// keeps it muted from the saved option.
		play_se_loop.Play();

		// 再生中にする
		current_se_loop = se;
	}

	public void StopSe_Loop ()
	{
		Init();

		play_se_loop.Stop();
		play_se_loop.clip = null;
		// Resetting to Null is what lets the next PlaySe_Loop with the same SE start again.
		current_se_loop = SE.Null;
	}
	
	public SE GetCurrentLoopSe ()
	{
		return current_se_loop;
	}

	//
	// BGM再生
	//
	private bool MainBgmCheck(BGM bgm)
	{
		// BGM01 and BGM03 count as one theme: while either is playing, a looped request for either
		// is ignored. Example: with current_bgm BGM03, PlayBgm(BGM01) returns early and BGM03
		// keeps playing.
		if( bgm == BGM.BGM01 || bgm == BGM.BGM03 )
		{
			if( current_bgm == BGM.BGM01 || current_bgm == BGM.BGM03 )
			{
				return true;
			}
		}
		return false;
	}

	public void PlayBgm ( BGM bgm, float volume = 1f, float time_sec = 0f, bool isLoop = true )
	{
		Init();

		// すでに再生中のサウンドと同じ場合は新しく再生しない
		if( isLoop == true )
		{
			// A non-looping request skips this check, so it always restarts from the beginning
			// even when the same track is playing.
			if( current_bgm == bgm || MainBgmCheck(bgm) == true ) return;
		}

		// すでに再生中のサウンドがあれば停止する
		StopBgm();

		// 再生するサウンドを取得
		AudioClip snd_data = clip_bgm[(int)bgm];
		
		// サウンドデータがない場合は再生しない
		if ( snd_data == null )
		{
			Debug.LogWarning( "サウンドデータがnullです。 : " + bgm.ToString(), this );
			return;
		}

		play_bgm_vol.MoveTo( 0f, 0f );
		play_bgm_vol.MoveTo( volume, time_sec );
		play_bgm.volume = Mathf.Clamp01( play_bgm_vol.GetNowValue() * 1f );
		play_bgm.clip = snd_data;
		play_bgm.loop = isLoop;
		play_bgm.Play();

		// 再生中にする
		current_bgm = bgm;
	}

	public void StopBgm ()
	{
		Init();

		play_bgm.Stop();
		play_bgm.clip = null;
		current_bgm = BGM.Null;
	}

	/// <summary>
	/// Only retargets the BGM fade; playback and current_bgm stay as they are. Fading to the
	/// default 0 leaves the track playing silently, and a looped PlayBgm of that track is still
	/// ignored.
	/// </summary>
	public void FadeBGM( float time_sec , float volume = 0f )
	{
		play_bgm_vol.MoveTo( volume, time_sec );
	}

	public BGM GetCurrentBGM ()
	{
		return current_bgm;
	}
}
