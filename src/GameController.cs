/*
 * Runs the main scene of a sand-glass digging game. Start loads the save, raises local credit to
 * the shop count and replays offline time against the glass ball, the DekoPin timer and two
 * ExcavationObject slots, then loads effect prefabs, picks the touch box, shows the 10-minute time
 * gage, starts the BGM and opens the screen wipe. Each Update passes through gates (network, shop
 * call, wipe, full-screen ad, pause, pending item effect), then turns a tap on the touch box into
 * a sand_speed gain and arrival-time cuts, plays sounds and dust effects, and counts down three
 * scoop-item timers shown in a panel. On pause it saves, schedules local notifications from the
 * remaining arrival times and quits when disableQuit is set; on resume after a shop call it adds
 * the bought credit.
 */
using UnityEngine;
using UnityEngine.UI;

// メインシーンのコントローラ
public class GameController : SingletonMonoBehaviour<GameController>
{
	/// <summary>
	/// GameMode holds one of these states; GAMESTATE_MAX comes after the last real state.
	/// </summary>
	public enum GAMESTATE
	{
		GAMESTATE_INIT,
		GAMESTATE_NAMEINPUT,
		GAMESTATE_MAIN,
		GAMESTATE_ITEMSELECT,
		GAMESTATE_OTHER,
		GAMESTATE_AD,
		GAMESTATE_SOCIAL,

		GAMESTATE_MAX,
	};

	/// <summary>
	/// The order matches TimeGageObjName and the TimeGageObj indexes. SetTimeGageScale casts a
	/// value to an index to pick the one gage to show, and GetTimeGageMaxSecond maps the values to
	/// 600, 1800, 7200 and 28800 seconds.
	/// </summary>
	public enum TIMEGAGEKIND
	{
		TG_10MIN,		// 10min
		TG_30MIN,		// 30min
		TG_2HR,			// 2hr
		TG_8HR,		// 8hr
	};

	/// <summary>
	/// Each tap on the touch box adds sand_spup_count times the tap seconds to sand_speed. Each
	/// frame without such a tap subtracts sand_spdwon_count. A 1-second tap adds 3, which takes 24
	/// untapped frames (3 / 0.125) to wear off.
	/// </summary>
	public const float sand_spup_count = 3f;
	public const float sand_spdwon_count = 0.125f;
	/// <summary>
	/// Passed to wipe.Close on the first Update.
	/// </summary>
	private float fadein_speed = 2; // 1f=1sec
	/// <summary>
	/// Stays within sand_speed_min to sand_speed_max while taps are allowed. When taps are blocked
	/// it may decay as low as 0.375. Other code reads it through GetSandSpeed.
	/// </summary>
	public float sand_speed = 1.0f;
	public const float sand_speed_min = 1.0f;
	public const float sand_speed_max = 10.0f;

	//ネットワークエラーチェック
	private bool NetError = false;

	/// <summary>
	/// Found in Start, which opens and shows the wipe. The first Update closes it once, using
	/// inwipe as the guard. While the wipe moves, Update only refreshes the item panel and then
	/// returns.
	/// </summary>
	private ScreenWipe wipe;
	private bool inwipe = false;
	/// <summary>
	/// Changed only through SetGamePause, for example when the completion reward dialog opens.
	/// While it is true, Update stops before any tap handling.
	/// </summary>
	private bool GamePause = false;
	public GAMESTATE GameMode = GAMESTATE.GAMESTATE_INIT;

	/// <summary>
	/// Slot 0 is refilled by SetExcavationObj whenever it is empty. Slot 1 is refilled only when
	/// GetExcavationObject(1) returns an index of 0 or more. ClearExcavationObj empties a slot so
	/// that the next Update can fill it again.
	/// </summary>
	public GameObject[] ExcavationObject  = new GameObject[2];		// 金塊オブジェクト
	/// <summary>
	/// SetExcavationDlgBGMFadeWaitTime replaces the 2.5 with 1 second and raises the flag. Update
	/// then counts the time down by deltaTime and fades the BGM when it reaches zero.
	/// </summary>
	private float BGM_ExcavationDlgFadeWaitTime = 2.5f;
	private bool BGM_ExcavationDlgFadeWaitFlag = false;

	/// <summary>
	/// Looked up with GameObject.Find in Start. Index i holds the gage for TIMEGAGEKIND value i.
	/// </summary>
	private string[]	TimeGageObjName = { "Timegage_10min", "Timegage_30min", "Timegage_2hr", "Timegage_8hr" };
	public TIMEGAGEKIND TimeGageKind = TIMEGAGEKIND.TG_10MIN;
	private GameObject[] TimeGageObj = new GameObject[4];		// 時間ゲージのオブジェクト

	// 砂を掘った時のエフェクト
	private GameObject effect_tap;
	private GameObject effect_tap_normal;		// 秒数[小]
	private GameObject effect_tap_critical;		// 秒数[大]
	/// <summary>
	/// For each dust puff, index 0 is always spawned. Index 1 is added while a time item runs
	/// (ScoopItemCount[0] or [1]), and index 2 while ScoopItemCount[2] runs.
	/// </summary>
	private GameObject[] effect_Dust_normal = new GameObject[3];			// 通常時エフェクト(無し、時間、DX時間)
	private GameObject[] effect_Dust_critical = new GameObject[3];			// クリティカル時エフェクト(無し、時間、DX時間)
	private GameObject EffectItemUseObj;	// アイテム使用時エフェクト
	private bool Critical = false;

	/// <summary>
	/// ItemUseEffect_MAX is static, so it is set before this instance field's initializer sizes the
	/// array to 5.
	/// </summary>
	private GameObject[] effect_Itemuse = new GameObject[ItemUseEffect_MAX];		// アイテム使用時エフェクト
	private static int ItemUseEffect_MAX = 5;
	/// <summary>
	/// SetUseItemEffect raises these flags. When no effect object is alive, Update spawns the
	/// effect for the lowest raised flag, clears that flag and returns. While the spawned object
	/// exists, Update returns early on every frame.
	/// </summary>
	private bool[] EffectItemUse = new bool[ItemUseEffect_MAX];			// アイテム使用

	/// <summary>
	/// Holds the remaining seconds of each timer. Update subtracts deltaTime from each one and
	/// floors it at 0.
	/// </summary>
	public float[] ScoopItemCount = new float[3];				// アイテム使用中のカウント(0:時間アイテム、1:DX時間アイテム、2:砂速アイテム)
	/// <summary>
	/// Counts seconds up toward GetBonusScoopRecastTime. Start restores it from the save plus the
	/// offline time, and SetExcavationObj advances it and resets it to 0 when it spawns a bonus.
	/// </summary>
	public float BonusScoopReplaceTime = 0.0f;
	/// <summary>
	/// Start reduces this by the glass time it replays while offline. The offline loop keeps going
	/// only while time is left here.
	/// </summary>
	public System.TimeSpan DekoPinTime = System.TimeSpan.FromSeconds(0);		// デコピン所持時間
	public bool DekoPin = false;
	private ExecData execData;
	private GlassBall glassBall;
	private GameObject ExcavationItem;		// 金塊原本WRK用
	private GameObject BonusScoopItem;		// ボーナス砂WRK用

	// ローカルプッシュ用
	public string LocalNotification_GlassBall = string.Empty;	// ローカルプッシュ砂時計
	public string LocalNotification_Normal = string.Empty;	// ローカルプッシュ金塊(通常)
	public string LocalNotification_Rarity = string.Empty;		// ローカルプッシュ金塊(レア)
	/// <summary>
	/// 3600 seconds. Each repeat notification is scheduled this long after its first notification.
	/// </summary>
	public float LocalNotification_2ndTime = 1f * 60f * 60f;	// 二週目ローカルプッシュ用の間隔

	/// <summary>
	/// Spawned once while the glass ball reports GetHallChoke, and destroyed when that ends. The
	/// search uses the "(Clone)" name that Unity gives to instances.
	/// </summary>
	private GameObject RepelAlertIcon;
	/// <summary>
	/// Percent chance, from 0 to 100, that MainBgmStart plays BGM03 instead of BGM01. At 0,
	/// Random.Range(0,100) &lt; 0 is never true, so BGM01 always plays.
	/// </summary>
	public float OtherBGM_Percent = 0;

	/// <summary>
	/// Chooses which touch box Start keeps active and which collider name Update counts as a dig
	/// tap.
	/// </summary>
	public bool TopMenuHide = false;
	public GameObject TouchBoxObj;
	public GameObject TouchBoxObj_Wide;
	/// <summary>
	/// Blocks taps for one frame; Update clears it after using it.
	/// </summary>
	public bool MenyuHideButtonTouch;

	//ShopにてクレジットがMaxになった際、終了に被るため、終了しないようにするためのフラグ
	public bool disableQuit = true;

	/// <summary>
	/// The banner ad is requested once for the controller's lifetime, the first time IsAdView
	/// returns false. While AllAd is set, Update returns until IsAdViewWall reports false.
	/// </summary>
	private bool AdShow = false;
	public bool AllAd = false;

	/// <summary>
	/// While this is set, Update calls CallShop every frame and returns. A resume from pause adds
	/// the bought credit and clears it.
	/// </summary>
	public bool shopcall = false;
	public bool ContinuationGame = false;

	//---------------------------------------------------------
	void Awake()
	{
		// Keeps the first instance of the singleton and destroys any later copy.
		if( this != SingletonMonoBehaviour<GameController>.Instance )
		{
			Debug.LogWarning( GetType() + "は既に作成されています。" );
			Destroy( gameObject );
			return;
		}
	}

	//---------------------------------------------------------
	// Use this for initialization
	void Start()
	{
		// Cleared here so that a pause in the middle of setup does not quit the app.
		disableQuit = false;
		// Stays true when Load fails. The offline replay is then skipped, and SetExcavationObj
		// creates fresh objects further down.
		bool loadflag = true;
		// 金塊WRK読み込み
		ExcavationItem = (GameObject)Resources.Load("ExcavationPrefab");

		//現在日時取得
		System.DateTime timeoffline = System.DateTime.Now;
		//データ読み出し(起動時保存兼ねる)

		if(SingletonMonoBehaviour<GameData>.Instance.Load()){
			loadflag = false;
		}
		if(!loadflag)
		{
			// 課金パック等のクレジットがたまっていた場合設定されているクレジットを更新
			int credit =  SingletonMonoBehaviour<GameData>.Instance.GetCredit();
			// Credit is only ever raised here. With a local credit of 10 and a shop count of 15, 5
			// is added; a lower shop count changes nothing.
			int shopcre = SingletonMonoBehaviour<AcccessAppCCloud>.Instance.GetShopCreditNum();
			if(credit < shopcre){
				SingletonMonoBehaviour<GameData>.Instance.AddCredit(shopcre - credit);
			}


			//オフライン演算
			//ゲーム終了からの時間を求める			
			System.TimeSpan ts = timeoffline - SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.savetime;
			Debug.Log ("TimeInterval:" + ts.Minutes);
			System.TimeSpan tsAll = ts;		// オフライン時間の合計
			//砂時計分を引く時間を0と仮定するための、差分を求める(仮)
			System.TimeSpan ImageExcavationTimeSpan = new System.TimeSpan(0);

			//砂時計位置確定
			GameData.SaveData_ObjectData.GlassBallParam save_ball = SingletonMonoBehaviour<GameData>.Instance.save_data.ObjectData.GlassBallData;
			GlassBall glassBall = SingletonMonoBehaviour<GlassBall>.Instance;
			glassBall.mode = save_ball.mode;
			glassBall.startPos = save_ball.StartPosition;
			glassBall.ArrivalTimeTotal = save_ball.ArrivalTimeTotal;
			glassBall.ArrivalTimeProgress = save_ball.ArrivalTimeProgress;
			glassBall.loaded = true;

			Debug.Log("save:" + glassBall.mode +","+glassBall.startPos.ToString ()+","+glassBall.ArrivalTimeTotal.ToString ()+","+glassBall.ArrivalTimeProgress.ToString ());


			// デコピン状態の取得
			if(SingletonMonoBehaviour<GameData>.Instance.save_data.ItemData.DekoRemainingFlag == 1){
				DekoPin = true;
			}else{
				DekoPin = false;
			}
			//デコピン残り時間を取得
			DekoPinTime = SingletonMonoBehaviour<GameData>.Instance.save_data.ItemData.DekoRemainingTime;

			bool bFilled;

			// Each pass uses one glass fill. The loop repeats only when the glass filled and
			// DekoPin time remains after the fill. Otherwise, including when DekoPin is off from
			// the start, it stops after one pass.
			while(true)
			{
				bFilled = false;
				System.TimeSpan ComTime;
				// This is the number of seconds the glass still needs before it is full.
				ComTime = System.TimeSpan.FromSeconds(glassBall.ArrivalTimeTotal - glassBall.ArrivalTimeProgress);
				// IfはオフラインだけでまだFullになっていない場合
				if((ts - ComTime).Ticks < 0)
				{
					// 砂移動分を加味する（この内部では砂時計が次に移動するように設定される）
					glassBall.ArrivalTimeProgress += (float)ts.TotalSeconds;
					ImageExcavationTimeSpan += ts;
					bFilled = false;
				}else{
					// 砂移動分を加味する（この内部では砂時計が次に移動するように設定される）
					glassBall.ArrivalTimeProgress += (float)ts.TotalSeconds;
					// The glass fills after ComTime. With the glass 150 s short and ts at 400 s,
					// 150 s is taken away from ts, which keeps the 250 s overflow, and 150 s is
					// added to the image span.
					ts = ts - ComTime;
					ImageExcavationTimeSpan += ComTime;
					bFilled = true;
				}

				// デコピン有無がまだ残っている
				if(DekoPin)
				{
					//デコピン排出までの時間を加味する
					DekoPinTime = DekoPinTime - (bFilled ? ComTime : ts);
					if(DekoPinTime > System.TimeSpan.FromSeconds(0))
					{
						DekoPin = true;
					}else{
						DekoPinTime = System.TimeSpan.FromSeconds(0);
						DekoPin = false;
					}
					if(bFilled)
					{
						if(DekoPin)
						{
							// The glass restarts and the loop runs again with the leftover ts
							// against the new ComTime.
							SingletonMonoBehaviour<GlassBall>.Instance.SetStartPosition();
						}else{
							break;
						}
					}else{
						break;
					}
				}else{
					break;
				}

			}

			// 金塊位置確定
			for(int count = 0; count < 2; ++count){
				GameData.SaveData_ObjectData.ExcavationObjParam save_exp = SingletonMonoBehaviour<GameData>.Instance.save_data.ObjectData.ExcavationObjData[count];
				if(save_exp.ItemKind >= 0)
				{
					// WRKオブジェクト生成
					ExcavationObj ex = null;
					// 飛び出しを生成
					if(save_exp.frame == 0){
						ExcavationObject[0] = Instantiate(ExcavationItem);
						ex = ExcavationObject[0].GetComponent<ExcavationObj>();
						ex.ExcavationKind = save_exp.ItemKind;

						ex.mode = save_exp.mode;
						ex.ArrivalTimeTotal = save_exp.ArrivalTimeTotal;
						ex.ArrivalTimeProgress = save_exp.ArrivalTimeProgress;
						ex.startPos = save_exp.startPos;
						ex.StartLen = save_exp.StartLen;
						ex.totalrad = save_exp.totalrad;
						ex.startAng = save_exp.startAng;
						ex.MoveVec = save_exp.MoveVec;
	

						//スケーリング
						ex.transform.localPosition = save_exp.position;
						float scale = SingletonMonoBehaviour<ExcavationData>.Instance.GetDispScale(save_exp.ItemKind);
						float revper = SingletonMonoBehaviour<ExcavationData>.Instance.GetReversalPercent(save_exp.ItemKind);
						bool revflag = false;
						// The nugget is mirrored when the random draw from 0 to 100 is above
						// revper. A revper of 30 mirrors about 70% of the time.
						if(revper < Random.Range(0.0f ,100))
						{
							revflag = true;
						}
						if(!revflag)
						{
							ex.gameObject.transform.localScale = new Vector3 (scale, scale , 1);
						}else{
							ex.gameObject.transform.localScale = new Vector3 (-scale, scale , 1);
						}
						// Keeps this controller's x and y rotation and sets z to the graphics
						// angle for the kind.
						ex.gameObject.transform.eulerAngles = new Vector3 (this.transform.eulerAngles.x, this.transform.eulerAngles.y, SingletonMonoBehaviour<ExcavationData>.Instance.GetGraphicsAngle(save_exp.ItemKind));

						// 出現確定
						ex.loaded = true;
					}else{
						// 運命の衝突を生成
						int ExIdx = SingletonMonoBehaviour<ExcavationData>.Instance.GetExcavationObject(1);
						if(ExIdx >= 0)
						{
							ExcavationObject[1] = Instantiate(ExcavationItem);
							ex = ExcavationObject[1].GetComponent<ExcavationObj>();
							ex.ExcavationKind = ExIdx;

							ex.ExcavationKind = save_exp.ItemKind;

							ex.mode = save_exp.mode;
							ex.ArrivalTimeTotal = save_exp.ArrivalTimeTotal;
							ex.ArrivalTimeProgress = save_exp.ArrivalTimeProgress;
							ex.startPos = save_exp.startPos;
							ex.StartLen = save_exp.StartLen;
							ex.totalrad = save_exp.totalrad;
							ex.startAng = save_exp.startAng;
							ex.MoveVec = save_exp.MoveVec;


							//スケーリング
							ex.transform.localPosition = save_exp.position;
							float scale = SingletonMonoBehaviour<ExcavationData>.Instance.GetDispScale(save_exp.ItemKind);
							float revper = SingletonMonoBehaviour<ExcavationData>.Instance.GetReversalPercent(save_exp.ItemKind);
							bool revflag = false;
							if(revper < Random.Range(0.0f ,100))
							{
								revflag = true;
							}
							if(!revflag)
							{
								ex.gameObject.transform.localScale = new Vector3 (scale, scale , 1);
							}else{
								ex.gameObject.transform.localScale = new Vector3 (-scale, scale , 1);
							}
							ex.gameObject.transform.eulerAngles = new Vector3 (this.transform.eulerAngles.x, this.transform.eulerAngles.y, SingletonMonoBehaviour<ExcavationData>.Instance.GetGraphicsAngle(save_exp.ItemKind));

							// 出現確定
							ex.loaded = true;
						}
					}

					if(ex != null)
					{
						//到達確認
						if((ex.ArrivalTimeProgress + (float)ImageExcavationTimeSpan.TotalSeconds) >= ex.ArrivalTimeTotal)
						{
							ex.SetArrival();
							continue;
						}else{
							// ゲーム内補正値
							float pushSeconds = ((float)tsAll.TotalSeconds - (float)ImageExcavationTimeSpan.TotalSeconds) * SingletonMonoBehaviour<ExecData>.Instance.GetChokeTimeRate();
							if((ex.ArrivalTimeProgress + (float)ImageExcavationTimeSpan.TotalSeconds + pushSeconds) >= ex.ArrivalTimeTotal)
							{
								ex.SetArrival();
								continue;
							}else{
								// 時間阻害中の場合のみ減らす処理を入れないと、元から出現していた物が進んでしまうので不具合になる。
								// SetArrival()の中にメモリー保存を入れているので、進んだ内容は保存されてしまう
								ex.ArrivalTimeProgress += (float)ImageExcavationTimeSpan.TotalSeconds + pushSeconds;
							}
						}
					}
				}
			}

			// アイテム使用分を演算する
			float ScoopItemRemTime = SingletonMonoBehaviour<GameData>.Instance.save_data.ItemData.ScoopRemainingTime;
			if(ScoopItemRemTime > 0.0f)
			{
				int save_ScoopItemKind = SingletonMonoBehaviour<GameData>.Instance.save_data.ItemData.ScoopKind;
				if(save_ScoopItemKind >= 0)
				{
					ScoopItemCount[save_ScoopItemKind] = ScoopItemRemTime;
				}
			}



			// ボーナス砂の時間計算
			BonusScoopReplaceTime = SingletonMonoBehaviour<GameData>.Instance.save_data.ItemData.BonusScoopTime;
			// If the saved time plus the offline time comes within sand_speed_max (10 s) of the
			// recast time, or passes it, the timer is set to 5 to 15 s short of the recast. With a
			// recast of 600, 300 saved and 400 offline, 700 is at least 590, so the value becomes
			// 585 to 595.
			BonusScoopReplaceTime = BonusScoopReplaceTime + (float)tsAll.TotalSeconds;
			if(BonusScoopReplaceTime >= SingletonMonoBehaviour<ExecData>.Instance.GetBonusScoopRecastTime() - sand_speed_max)
			{
				BonusScoopReplaceTime = SingletonMonoBehaviour<ExecData>.Instance.GetBonusScoopRecastTime()-Random.Range(5.0f, 15.0f);
			}
		}

		// タッチボックスを取得
		TouchBoxObj = GameObject.Find("TouchBox");
		// Both boxes are found before either one is deactivated, because GameObject.Find does not
		// return inactive objects.
		TouchBoxObj_Wide = GameObject.Find("TouchBox_Wide");

		// 掘った砂の位置決め
		if(SingletonMonoBehaviour<GameData>.Instance.save_data.Option.TopMenuHide == 1)
		{
			TopMenuHide = true;
			TouchBoxObj.SetActive(false);
		}else{
			TopMenuHide = false;
			TouchBoxObj_Wide.SetActive(false);
		}

		execData = SingletonMonoBehaviour<ExecData>.Instance;

		// スケールオブジェクトを取得
		for(int i = 0; i < (int)TIMEGAGEKIND.TG_8HR+1; ++i)
		{
			TimeGageObj[i] = GameObject.Find(TimeGageObjName[i]);
		}
		SetTimeGageScale(TIMEGAGEKIND.TG_10MIN);
		GameObject PlusButton = GameObject.Find("PlusButton");
		if(PlusButton)
		{
			TimeSacaleChange tpb = PlusButton.GetComponent<TimeSacaleChange>();
			tpb.SetTimeGageState( TIMEGAGEKIND.TG_10MIN );
		}

		// タップ時のエフェクトを生成(資源から取得)
		effect_tap = (GameObject)Resources.Load("Effect/Effect_tap_01");
		effect_tap_normal = (GameObject)Resources.Load("Effect/Effect_tap_02");
		effect_tap_critical = (GameObject)Resources.Load("Effect/Effect_tap_03");
		effect_Dust_normal[0] = (GameObject)Resources.Load("Effect/effect_normal_dust_01");
		effect_Dust_normal[1] = (GameObject)Resources.Load("Effect/effect_normal_dust_02");
		effect_Dust_normal[2] = (GameObject)Resources.Load("Effect/effect_normal_dust_03");
		effect_Dust_critical[0] = (GameObject)Resources.Load("Effect/effect_critical_dust_01");
		effect_Dust_critical[1] = (GameObject)Resources.Load("Effect/effect_critical_dust_02");
		effect_Dust_critical[2] = (GameObject)Resources.Load("Effect/effect_critical_dust_03");

		for(int i = 0; i < ItemUseEffect_MAX; ++i){
			int effectNo = i+1;
			// The "D2" format builds the names effect_use_01 through effect_use_05.
			effect_Itemuse[i] = (GameObject)Resources.Load("Effect/effect_use_"+ effectNo.ToString("D2"));
		}

		// ボーナス獲得アイテムを取得
		BonusScoopItem = (GameObject)Resources.Load("BonusScoopPrefab");
		// Sets the field that Update uses. The glassBall in the offline block above is a local
		// that hides this field.
		glassBall = SingletonMonoBehaviour<GlassBall>.Instance;		// ユーザーデータを取得

		// 障害アイコンを取得
		RepelAlertIcon = (GameObject)Resources.Load("IconRepel");

		// ゲーム中使用アイテムアイコンの準備
		GameObject uiObj = GameObject.Find("MenuBottomBase");			// メインシーンのUIを管理しているオブジェクト
		// FindChild also reaches inactive children. The panel starts hidden and Update opens it
		// while any scoop timer runs.
		GameObject cv = (uiObj.transform.FindChild("ItemUsePanel")).gameObject;			// タッチボックス以外をマスクするイメージのみを取得
		cv.SetActive(false);	// パネルを閉じる

		// Without loaded data, no nugget slots were rebuilt, so both are created fresh here.
		if(loadflag){
			// 3連金塊結果の場合は、金塊オブジェクト生成
			SetExcavationObj();		// 金塊の生成
		}

		// BGMの再生
		SingletonMonoBehaviour<SoundManager> .Instance.Init(false);
		MainBgmStart();
		Screen.fullScreen = false;		// 全画面表示しない

		///////////////////////////
		// Wipeの作成
		wipe = GameObject.Find("ScreenWipe").GetComponent<ScreenWipe> ();
		if (wipe == null)
		{
			Debug.LogError ("ScreenWipeが見つかりません", this);
		}

		wipe.SetVisible(true);
		// The wipe is opened at once and shown. The first Update then closes it at fadein_speed.
		wipe.Open(0f, null);
		wipe.Show();
		// From here on, a pause saves the game, schedules notifications and quits.
		disableQuit = true;
		///////////////////////////

		// ローカルプッシュ
		SingletonMonoBehaviour<LocalNotification>.Instance.ClearLocalNotification();
	}

	// Update is called once per frame
	void Update()
	{
		// ワイプ開始
		if(!inwipe)
		{
			// Runs on the first frame only, because inwipe then stays true.
			wipe.Close(fadein_speed, null);
			inwipe = true;
		}

		// Shows the NetError canvas if one exists. NetError is never reset, so the game stays
		// halted from then on.
		if(Application.internetReachability == NetworkReachability.NotReachable){
			NetError = true;
			GameObject netErrorObj = GameObject.Find("NetError");
			if(netErrorObj){
				GameObject NetCanvas = (netErrorObj.transform.FindChild("Canvas")).gameObject;
				if(NetCanvas){
					NetCanvas.SetActive(true);
				}
			}
		}
		// ネットワークエラーの為終了
		if(NetError){
			return;
		}

		// The wait set by SetExcavationDlgBGMFadeWaitTime ends with FadeBGM(2.0f, 1.0f).
		if(BGM_ExcavationDlgFadeWaitFlag)
		{
			BGM_ExcavationDlgFadeWaitTime -= 1.0f * Time.deltaTime;
			if(BGM_ExcavationDlgFadeWaitTime <= 0)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.FadeBGM(2.0f, 1.0f);	// BGM停止を取りやめる
				BGM_ExcavationDlgFadeWaitFlag = false;
			}
		}
		if(shopcall){
			//ショップ呼び出し中は終了させない
			disableQuit = false;
			SingletonMonoBehaviour<AcccessAppCCloud>.Instance.CallShop();
			Debug.Log("-----------------------------\n-----------------------------\n-----------------------------\n");
			return;
		}

		// ワイプ中
		if(wipe.IsMove()== true)		// ワイプでTrue 1秒間
		{
			int scoopType = 1;
			if(ScoopItemCount[2] > 0)
			{
				scoopType = 2;
			}else if(ScoopItemCount[0] > 0)
			{
				scoopType = 0;
			}
			if(ScoopItemCount[2] > 0 || ScoopItemCount[1] > 0 || ScoopItemCount[0] > 0)
			{
				// アイテム使用中のパネルを出すs
				string datestr;
				
				int getTime;
				getTime = (int)ScoopItemCount[scoopType];
				if(getTime > 5999)
				{
					datestr = "99:59";
				}else{
					int mSec; 
					int sSec;
					string tempMstr;
					string tempSstr;
					mSec = getTime / 60;
					sSec = getTime % 60;
					
					tempMstr = mSec.ToString();
					if(tempMstr.Length < 2)
					{
						tempMstr = mSec.ToString().Insert(0," ");
					}
					
					tempSstr = sSec.ToString();
					if(tempSstr.Length < 2)
					{
						tempSstr = sSec.ToString().Insert(0,"0");
					}
					
					datestr = tempMstr + ":" + tempSstr;
				}
				
				GameObject uiObj = GameObject.Find("MenuBottomBase");			// メインシーンのUIを管理しているオブジェクト
				if(uiObj){
					GameObject cv = (uiObj.transform.FindChild("ItemUsePanel")).gameObject;			// タッチボックス以外をマスクするイメージのみを取得
					cv.SetActive(true);	// パネルを開く
				}
				GameObject teobj = GameObject.Find("TimeText");						// 時間表示オブジェクトを取得
				if(teobj){
					Text t = teobj.GetComponent<Text> ();					// 時間表示を管理するテキスト
					t.text = datestr;				// テキストの変更。
				}
			}else{
				GameObject uiObj = GameObject.Find("MenuBottomBase");			// メインシーンのUIを管理しているオブジェクト
				if(uiObj){
					GameObject cv = (uiObj.transform.FindChild("ItemUsePanel")).gameObject;			// タッチボックス以外をマスクするイメージのみを取得
					cv.SetActive(false);	// パネルを閉じる
				}
			}
			return;	// 何でReturnさせれているかというと、効果音鳴らさせない為
		}


		// Reset each frame; it is set again only by the critical roll on a dig tap.
		Critical = false;
		//--------------------
		Vector3 touchPoint = new Vector3(0.0f, 0.0f, 0.0f);
		// The tap effect appears on any click, anywhere, even while an ad or a pause stops the
		// rest of the frame.
		if (Input.GetMouseButtonDown(0)) {
			touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			touchPoint.z = 0.0f;
			GameObject e = Object.Instantiate(effect_tap, touchPoint, Quaternion.identity) as GameObject;
			if (e != null) {
				Effect_Once eo = e.GetComponent<Effect_Once>();
				if (eo != null) {
					eo.HollDir = false;
					eo.RndScale = false;
				}
			}
		}

		// 全画面広告表示中
		if(AllAd){
			// Stays in the full-screen ad gate until IsAdViewWall reports false.
			if(!SingletonMonoBehaviour<CMController>.Instance.IsAdViewWall()){
				AllAd = false;
			}else{
				return;
			}
		}

		// ポーズ中
		if(GamePause){
			return;
		}

		// チュートリアル表示
		if((SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.TutoStage & 1) == 0 && SingletonMonoBehaviour<DialogController>.Instance.State == DialogController.DIALOGSTATE.STATE_NON)
		{
			SingletonMonoBehaviour<DialogController>.Instance.SetActiveDialog("main", "Tutorial", DialogController.DIALOGSTATE.STATE_TUTORIAL);
			SingletonMonoBehaviour<TutorialDialog>.Instance.SetTutoNum(0);
			SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.TutoStage |= 1;
			SingletonMonoBehaviour<GameData>.Instance.Save(true);
		}
		if((SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.TutoStage & 2) == 0 && SingletonMonoBehaviour<GameData>.Instance.save_data.Collection.GetAllNum() > 0 && SingletonMonoBehaviour<DialogController>.Instance.State == DialogController.DIALOGSTATE.STATE_NON)
		{
			SingletonMonoBehaviour<DialogController>.Instance.SetActiveDialog("main", "Tutorial", DialogController.DIALOGSTATE.STATE_TUTORIAL);
			SingletonMonoBehaviour<TutorialDialog>.Instance.SetTutoNum(1);
			SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.TutoStage |= 2;
			SingletonMonoBehaviour<GameData>.Instance.Save(true);
		}
		if((SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.TutoStage & 16) == 0 && ExcavationObject[0] != null && ExcavationObject[1] != null && SingletonMonoBehaviour<DialogController>.Instance.State == DialogController.DIALOGSTATE.STATE_NON)
		{
			SingletonMonoBehaviour<DialogController>.Instance.SetActiveDialog("main", "Tutorial", DialogController.DIALOGSTATE.STATE_TUTORIAL);
			SingletonMonoBehaviour<TutorialDialog>.Instance.SetTutoNum(4);
			SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.TutoStage |= 16;
			SingletonMonoBehaviour<GameData>.Instance.Save(true);
		}

		// コンプリート報酬
		if(SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.rewardFlag == 0)
		{
			if(SingletonMonoBehaviour<GameData>.Instance.save_data.Collection.GetKindNum() >= SingletonMonoBehaviour<GameData>.Instance.COLLECTION_IMPLEMENTATION_MAX)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Pickup_Best, 1.0f);
				SingletonMonoBehaviour<DialogController>.Instance.SetActiveDialog("main", "Reward", DialogController.DIALOGSTATE.STATE_REWARD);
				SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.rewardFlag = 1;
				SetGamePause(true);
				SingletonMonoBehaviour<GameData>.Instance.Save(true);
			}
		}else if(SingletonMonoBehaviour<GameData>.Instance.COLLECTION_IMPLEMENTATION_MAX < 50)
		{
			SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.rewardFlag = 0;
			SingletonMonoBehaviour<GameData>.Instance.Save(true);
		}

		// 3連掘り出しの可否チェック
		SetExcavationObj();

		//多重タップチェック開始
		bool TouchCheckFlag = true;
		if(glassBall.GetHallChoke())
		{
			TouchCheckFlag = false;
			GameObject chkobj = GameObject.Find("IconRepel(Clone)");
			if(chkobj == null)
			{
				Instantiate (RepelAlertIcon);
			}
		}else{
			GameObject chkobj = GameObject.Find("IconRepel(Clone)");
			if(chkobj)
			{
				Destroy(chkobj);
			}
		}
		if(glassBall.Touch)
		{
			TouchCheckFlag = false;
		}
		GameObject[] rbArray = GameObject.FindGameObjectsWithTag("ExcavationItem");
		if(rbArray != null)
		{
			foreach (GameObject go in rbArray)
			{
				ExcavationObj eco = go.GetComponent<ExcavationObj>();
				if(eco != null)
				{
					// 誰かのタッチが進行中なのでチェックを終了する
					if(eco.Touch == true)
					{
						TouchCheckFlag = false;
						break;
					}
				}
			}
		}
		// タッチチェックフラグを変更し、タッチさせない設定
		if(MenyuHideButtonTouch)
		{
			MenyuHideButtonTouch = false;
			TouchCheckFlag = false;
		}

		// While an item-use effect object is alive, or on the frame one is spawned, nothing below
		// runs, including the scoop timer countdown.
		if(EffectItemUseObj == null)
		{
			for(int i = 0; i < ItemUseEffect_MAX;++i)
			{
				if(EffectItemUse[i] == true)
				{
					EffectItemUseObj = Object.Instantiate(effect_Itemuse[i], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
					EffectItemUse[i] = false;
					return;
				}
			}
		}else{
			return;
		}

		// 広告表示
		if(!AdShow){
			// The ad is requested once; after that, AdShow keeps this block from running again.
			if (!SingletonMonoBehaviour<CMController>.Instance.IsAdView())
			{
				SingletonMonoBehaviour<CMController>.Instance.AdShow();
				AdShow = true;
			}
		}

		// 画面タッチを含む処理(シャベルゲージ増減)
		bool drawFlag = false;
		Vector3 touchPoint2 = new Vector3(0.0f, 0.0f, 0.0f);
		string touchObjectName = "TouchBox";
		if(TopMenuHide)
		{
			touchObjectName = "TouchBox_Wide";
		}
		// The mask holds only the SandTouch layer's bit. A hit counts only when the collider's
		// object is named like the active touch box.
		if(TouchCheckFlag == true && Input.GetMouseButtonDown(0))
		{
			//透明画像をタッチしたかどうかを確認
			int layerMask = 1 << LayerMask.NameToLayer("SandTouch");
			touchPoint2 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Collider2D hit = Physics2D.OverlapPoint(touchPoint2, layerMask);
			if( hit )
			{
				GameObject obj = hit.transform.gameObject;
				Debug.Log(obj.name);
				if(obj.name == touchObjectName)
				{
					drawFlag = true;
				}
			}
		}

		// Without a dig tap the speed decays by 0.125 per frame. Its floor is sand_speed_min when
		// taps are allowed and 0.375 when they are blocked.
		if(drawFlag == false)
		{
			// 砂時計用処理まとめ

			// タップされてない場合砂時計進む奴
			sand_speed -= sand_spdwon_count;
			if(TouchCheckFlag == true)
			{
				if(sand_speed < sand_speed_min)
				{
					sand_speed = sand_speed_min;
				}
			}else{
				if(sand_speed < 0.375f)
				{
					sand_speed = 0.375f;
				}
			}

		}else{
			// 砂時計用処理まとめ

			// タップしている場合の砂時計減る奴
			int itemType = 0;
			if(ScoopItemCount[2] > 0.0f)
			{
				itemType = 3;		// アドアイテム
			}else if(ScoopItemCount[0] > 0.0f)
			{
				itemType = 1;		// 通常時間アイテム
			}else if(ScoopItemCount[1] > 0.0f)
			{
				itemType = 2;		// DX時間アイテム;
			}

			// クリティカルチェック
			float perTemp = execData.GetTapPercent(itemType, true);
			float rndTemp = Random.Range (0.0f, 100.0f);
			// GetTapPercent gives a critical chance in percent. For example, 20 makes about one
			// tap in five critical.
			if(rndTemp < perTemp)
			{
				Critical = true;
			}else{
				Critical = false;
			}

			float dx = execData.GetTapSecond(itemType, Critical);

			// With sand_speed at 1 and dx at 2, the speed becomes 7; the cap is 10.
			sand_speed += sand_spup_count * dx;
			if(sand_speed > sand_speed_max)
			{
				sand_speed = sand_speed_max;
			}
			// 砂時計・金塊の到着加速
			glassBall.reductionArrivalTime(dx);
			GameObject[] exArray = GameObject.FindGameObjectsWithTag("ExcavationItem");
			foreach (GameObject go in exArray)
			{
				if(go)
				{
					ExcavationObj eo = go.GetComponent<ExcavationObj>();
					if(eo)
					{
						eo.reductionArrivalTime(dx);
					}

				}
			}
		}

		// 処理用タッチエリアをタッチされているかどうかで処理を分ける
		if(TouchCheckFlag == false)
		{
			// A tap on the touch box while the glass is choked only plays the no-reaction sound.
			if(glassBall.GetHallChoke() == true)
			{
				if(Input.GetMouseButtonDown(0))
				{
					//透明画像をタッチしたかどうかを確認
					int layerMask = 1 << LayerMask.NameToLayer("SandTouch");
					touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					Collider2D hit = Physics2D.OverlapPoint(touchPoint, layerMask);
					if( hit )
					{
						GameObject obj = hit.transform.gameObject;
						if(obj.name == touchObjectName)
						{
							//打ち出し阻止アイコン表示中時のタッチ
							SingletonMonoBehaviour<SoundManager> .Instance.PlaySe_OneShot(SoundManager.SE.Tap_NoReaction, 1.0f);
						}
					}
				}
			}
		}else{
			// touchPoint2 is set only on a frame with an allowed tap, so this plays sounds only
			// for a real dig. The item versions play while any scoop timer runs, and Tap_Sand
			// always follows.
			if(!touchPoint2.Equals(new Vector3(0.0f,0.0f,0.0f)))
			{
				if(drawFlag == true)
				{
					// アイテム使用後はアイテム音を鳴らす
					if(ScoopItemCount[2] > 0.0f || ScoopItemCount[1] > 0.0f || ScoopItemCount[0] > 0.0f)
					{
						if(Critical == true)
						{
							SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Tap_ItemCritical, 1.0f);
						}else{
							SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Tap_ItemNormal, 1.0f);
						}
					}else{
						if(Critical == true)
						{
							SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Tap_Critical, 1.0f);
						}else{
							SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Tap_Normal, 1.0f);
						}
					}
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Tap_Sand, 1.0f);
				}
			}
		}

		// アイテムボタン設置処理追加(残り表示分)
		bool[] saveItemCount = new bool[3];
		for(int i = 0; i < 3; ++i)
		{
			// タイマー動いてたらチェック
			if(ScoopItemCount[i] > 0.0f)
			{
				saveItemCount[i] = true;
			}
		}

		// カウントを減らしていく
		ScoopItemCount[0] -= 1.0f * Time.deltaTime;
		if(ScoopItemCount[0] < 0.0f)
		{
			ScoopItemCount[0] = 0.0f;
		}
		ScoopItemCount[1] -= 1.0f * Time.deltaTime;
		if(ScoopItemCount[1] < 0.0f)
		{
			ScoopItemCount[1] = 0.0f;
		}
		ScoopItemCount[2] -= 1.0f * Time.deltaTime;
		if(ScoopItemCount[2] < 0.0f)
		{
			ScoopItemCount[2] = 0.0f;
		}

		// タイマーが動いていて止まった場合はデータ保存
		for(int i = 0; i < 3; ++i)
		{
			// タイマー動いてたらチェック
			if(saveItemCount[i] == true)
			{
				// 止まっていたら
				if(ScoopItemCount[i] <= 0.0f)
				{
					// データ保存
					SingletonMonoBehaviour<GameData>.Instance.Save(true);		// 強制書き込みを行う(セーブデータ化)
					break;
				}
			}
		}

		// This is the same panel update as in the wipe branch, done after the countdown.
		if(ScoopItemCount[2] > 0.0f || ScoopItemCount[1] > 0.0f || ScoopItemCount[0] > 0.0f)
		{
			int scoopType = 1;
			if(ScoopItemCount[2] > 0.0f)
			{
				scoopType = 2;
			}else if(ScoopItemCount[0] > 0.0f)
			{
				scoopType = 0;
			}
			// アイテム使用中のパネルを出すs
			string datestr;

			int getTime;
			getTime = (int)ScoopItemCount[scoopType];
			if(getTime > 5999)
			{
				datestr = "99:59";
			}else{
				int mSec; 
				int sSec;
				string tempMstr;
				string tempSstr;
				mSec = getTime / 60;
				sSec = getTime % 60;
				
				tempMstr = mSec.ToString();
				if(tempMstr.Length < 2)
				{
					tempMstr = mSec.ToString().Insert(0," ");
				}
				
				tempSstr = sSec.ToString();
				if(tempSstr.Length < 2)
				{
					tempSstr = sSec.ToString().Insert(0,"0");
				}
				
				datestr = tempMstr + ":" + tempSstr;
			}

			GameObject uiObj = GameObject.Find("MenuBottomBase");			// メインシーンのUIを管理しているオブジェクト
			if(uiObj){
				GameObject cv = (uiObj.transform.FindChild("ItemUsePanel")).gameObject;			// タッチボックス以外をマスクするイメージのみを取得
				cv.SetActive(true);	// パネルを開く
			}
			GameObject teobj = GameObject.Find("TimeText");						// 時間表示オブジェクトを取得
			if(teobj){
				Text t = teobj.GetComponent<Text> ();					// 時間表示を管理するテキスト
				t.text = datestr;				// テキストの変更。
			}
		}else{
			GameObject uiObj = GameObject.Find("MenuBottomBase");			// メインシーンのUIを管理しているオブジェクト
			if(uiObj){
				GameObject cv = (uiObj.transform.FindChild("ItemUsePanel")).gameObject;			// タッチボックス以外をマスクするイメージのみを取得
				cv.SetActive(false);	// パネルを閉じる
			}
		}

		// Places the tap effect at the touch point, then 2 or 3 dust puffs (Random.Range with ints
		// excludes the maximum). Each puff sits around SandHoll, offset by 0.75 to 3 on each axis
		// with a random sign.
		if(drawFlag == true)
		{
			// 掘った砂の演出
			Vector3 putpos = touchPoint2;
			putpos.z = 0;
			if(Critical == true)
			{
				Object.Instantiate (effect_tap_critical, putpos, Quaternion.identity);
			}else{
				Object.Instantiate (effect_tap_normal, putpos, Quaternion.identity);
			}
			// 時計まわりに散らす砂の擬似演出をランダムに入れる
			GameObject hall = GameObject.Find("SandHoll");
			Vector3 hallPos = hall.transform.localPosition;
			int dustNum = Random.Range(2, 4);
			for(int i = 0; i < dustNum; ++i)
			{
				float xrnd = Random.Range(0.75f, 3.0f);
				if(Random.Range(0.0f, 1.0f) < 0.5f)
				{
					xrnd = xrnd * -1;
				}
				putpos.x = xrnd + hallPos.x;
				float yrnd = Random.Range(0.75f, 3.0f);
				if(Random.Range(0.0f, 1.0f) < 0.5f)
				{
					yrnd = yrnd * -1;
				}
				putpos.y = yrnd + hallPos.y;
				putpos.z = 0;

				GameObject eff = null;
				GameObject eff2 = null;
				if(Critical == true)
				{
					// クリティカルの場合の砂煙
					eff = Object.Instantiate(effect_Dust_critical[0], putpos, Quaternion.identity) as GameObject;
					if(ScoopItemCount[2] > 0.0f)
					{
						eff2 = Object.Instantiate(effect_Dust_critical[2], putpos, Quaternion.identity) as GameObject;
					}else if(ScoopItemCount[0] > 0.0f || ScoopItemCount[1] > 0.0f){
						eff2 = Object.Instantiate(effect_Dust_critical[1], putpos, Quaternion.identity) as GameObject;
					}
				}else{
					//つうじょうの場合の砂煙
					eff = Object.Instantiate(effect_Dust_normal[0], putpos, Quaternion.identity) as GameObject;
					if(ScoopItemCount[2] > 0.0f)
					{
						eff2 = Object.Instantiate(effect_Dust_normal[2], putpos, Quaternion.identity) as GameObject;
					}else if(ScoopItemCount[0] > 0.0f || ScoopItemCount[1] > 0.0f){
						eff2 = Object.Instantiate(effect_Dust_normal[1], putpos, Quaternion.identity) as GameObject;
					}
				}
				if(eff != null){
					Effect_Once eo = eff.GetComponent<Effect_Once>();
					if(eo != null){
						// HallからVectorの設定をすることを指定し、大きさを0.5-0.75で設定する
						eo.HollDir = true;
						eo.RndScale = true;
					}

				}
				if(eff2 != null){
					Effect_Once eo = eff2.GetComponent<Effect_Once>();
					if(eo != null){
						// HallからVectorの設定をすることを指定し、大きさを0.5-0.75で設定する
						eo.HollDir = true;
						eo.RndScale = true;
					}

				}
			}

		}



	}

	//---------------------------------------------------------
	void OnEnable()
	{
	}

	//---------------------------------------------------------
	void OnDisable()
	{
		Debug.Log ("OnDisable");
	}

	//---------------------------------------------------------
	// ポーズ・中断された際にに送られる
	void OnApplicationPause(bool pause)
	{
		// Every pause forces a save, whether or not the app then quits.
		if(pause)
		{
			Debug.Log ("====OnApplicationPause toPause");
			// ゲーム停止
			SingletonMonoBehaviour<GameData>.Instance.Save(true);		// 強制書き込みを行う(セーブデータ化)

			// Notifications are scheduled and the app quits only when disableQuit is set.
			if(disableQuit){
				// ローカルプッシュ
				if(SingletonMonoBehaviour<GameData>.Instance.save_data.Option.GetLocalNotificationState())		// 設定状態判定
				{
					float arrivalTime = SingletonMonoBehaviour<GlassBall>.Instance.ArrivalTimeProgress;
					float arrivalTotal = SingletonMonoBehaviour<GlassBall>.Instance.ArrivalTimeTotal;
					// This is the number of seconds left until the glass fills. A notification is
					// set for that time, at least 60 s away, and a repeat is set 3600 s after it.
					float cpSec = arrivalTotal - arrivalTime;
					int setTime = (int)cpSec;
					if(setTime < 60 ){
						setTime = 60;
					}
					SingletonMonoBehaviour<LocalNotification>.Instance.SetLocalNotification(LocalNotification_GlassBall, setTime, 36283);
					int setTime2 = setTime + (int)LocalNotification_2ndTime;
					SingletonMonoBehaviour<LocalNotification>.Instance.SetLocalNotification(LocalNotification_GlassBall, setTime2, 36284);
					string[] notifyTexts = { LocalNotification_Normal, LocalNotification_Rarity, };
					int[] notifyIds = { 37548, 36020, 37549, 36021 };
					// Only slot 1 gets nugget notifications; i starts at 1. notifyIds[i] is the
					// first id and notifyIds[i+2] is the repeat id.
					for(int i = 1; i < 2; ++i)
					{
						if(ExcavationObject[i] != null)
						{
							ExcavationObj ex = ExcavationObject[i].GetComponent<ExcavationObj>();
							if(ex)
							{
								arrivalTime = ex.ArrivalTimeProgress;
								arrivalTotal = ex.ArrivalTimeTotal;
								float tempSec = arrivalTotal - arrivalTime;
								// A nugget due before the glass fills uses its own remaining time.
								// Any time beyond the glass is divided by the choke rate, the
								// reverse of the pushSeconds multiply in Start. With cpSec at 300,
								// tempSec at 900 and a rate of 0.5, the result is 300 + 1200 =
								// 1500 s.
								if(tempSec <= cpSec)
								{
									setTime = (int)tempSec;
								}else{
									float subt = tempSec - cpSec;
									float chokerate = SingletonMonoBehaviour<ExecData>.Instance.GetChokeTimeRate();
									tempSec = cpSec + (subt / chokerate);
									setTime = (int)tempSec;
								}
								if(setTime < 60)
								{
									setTime = 60;
								}
								SingletonMonoBehaviour<LocalNotification>.Instance.SetLocalNotification(notifyTexts[i], setTime, notifyIds[i]);

								int setTime2_2 = setTime + (int)LocalNotification_2ndTime;
								SingletonMonoBehaviour<LocalNotification>.Instance.SetLocalNotification(notifyTexts[i], setTime2_2, notifyIds[i+2]);

							}
						}
					}
				}
				Debug.Log ("====Application.Quit");
				Application.Quit();
			}
			// Set again so that the next pause quits normally.
			disableQuit = true;

			//---------------------------------------------

		}else{
			// ゲーム再開
			Debug.Log ("OnApplicationPause FromPause");
			// Adds the shop credit count minus the local credit; a shop count of 20 against 12
			// adds 8. Clearing shopcall stops Update from calling CallShop.
			if(shopcall){
				Debug.Log("==============================\n==============================\n==============================\n");
				//課金分反映
				int rate = SingletonMonoBehaviour<AcccessAppCCloud>.Instance.GetShopCreditNum();
				int nowcredit = SingletonMonoBehaviour<GameData>.Instance.GetCredit();
				SingletonMonoBehaviour<GameData>.Instance.AddCredit(rate - nowcredit);
				shopcall = false;
			}
			//---------------------------------------------
		}
	}

	//---------------------------------------------------------
	// 終了されるときに送られる
	void OnApplicationQuit()
	{

	}

	public float GetSandSpeed()
	{
		return sand_speed;
	}

	public void SetTimeGageScale(TIMEGAGEKIND scale)
	{
		// A value outside the range falls back to TG_10MIN on either side. Only the gage at the
		// chosen index is activated, and missing gages are skipped.
		if(scale < TIMEGAGEKIND.TG_10MIN)
		{
			scale = TIMEGAGEKIND.TG_10MIN;
		}
		if(scale > TIMEGAGEKIND.TG_8HR)
		{
			scale = TIMEGAGEKIND.TG_10MIN;
		}
		TimeGageKind = scale;
		int kindIdx = (int)TimeGageKind;
		for(int i = 0; i < 4; ++i)
		{
			if(TimeGageObj[i] == null)
			{
				continue;
			}
			if(i == kindIdx)
			{
				TimeGageObj[i].SetActive(true);
			}else{
				TimeGageObj[i].SetActive(false);
			}
		}


	}
	//最大値を取得する場所
	public TIMEGAGEKIND GetTimeGageScale()
	{
		return TimeGageKind;
	}
	public int GetTimeGageMaxSecond()
	{
		int time = 0;
		// Any value without its own case returns 600 s through default.
		switch(TimeGageKind)
		{
		case TIMEGAGEKIND.TG_10MIN:
		default:
			time = 10*60;
			break;
		case TIMEGAGEKIND.TG_30MIN:
			time = 30*60;
			break;
		case TIMEGAGEKIND.TG_2HR:
			time = 120*60;
			break;
		case TIMEGAGEKIND.TG_8HR:
			time = 480*60;
			break;
		}
		return time;
	}

	public bool GetGamePause()
	{
		return GamePause;
	}
	public void SetGamePause(bool state)
	{
		// The reward dialog pauses the game through this method; Update skips tap handling until
		// it is set false.
		GamePause = state;
	}


	//======================================================================//
	// 金塊を画面上に出す用
	private void SetExcavationObj()
	{
		// 1個目
		if(ExcavationObject[0] == null)
		{
			// Slot 0 is filled whenever it is empty. loaded is false, marking the object as new
			// rather than restored from the save.
			int exidx = SingletonMonoBehaviour<ExcavationData>.Instance.GetExcavationObject(0);
			// WRKオブジェクト生成
			ExcavationObject[0] = Instantiate(ExcavationItem);
			ExcavationObj ex = ExcavationObject[0].GetComponent<ExcavationObj>();
			ex.ExcavationKind = exidx;
			ex.loaded = false;
		}
		// 2個目
		if(ExcavationObject[1] == null)
		{
			// A negative index leaves slot 1 empty, and the next call tries again.
			int exidx = SingletonMonoBehaviour<ExcavationData>.Instance.GetExcavationObject(1);
			if(exidx >= 0)
			{
				// WRKオブジェクト生成
				ExcavationObject[1] = Instantiate(ExcavationItem);
				ExcavationObj ex = ExcavationObject[1].GetComponent<ExcavationObj>();
				ex.ExcavationKind = exidx;
				ex.loaded = false;
			}
		}

		// ボーナス砂の発射チェック
		if(SingletonMonoBehaviour<GameData>.Instance.save_data.Collection.GetKindNum() >= 5){
			BonusScoopReplaceTime = BonusScoopReplaceTime + 1.0f * Time.deltaTime;
			if(BonusScoopReplaceTime >= execData.GetBonusScoopRecastTime())
			{
				Instantiate (BonusScoopItem);
				BonusScoopReplaceTime = 0.0f;
			}
		}
	}

	public void ClearExcavationObj(GameObject eObj)
	{
		// Matches by reference against slot 0 first, then slot 1. An object in neither slot
		// changes nothing.
		if(ExcavationObject[0] == eObj)
		{
			ExcavationObject[0] = null;
		}else{
			if(ExcavationObject[1] == eObj)
			{
				ExcavationObject[1] = null;
			}
		}
	}
	//======================================================================//


	public void MainBgmStart()
	{
		// Draws a number from 0 to 100 and plays BGM03 when it is below OtherBGM_Percent;
		// otherwise BGM01 plays. Both play looped.
		if(Random.Range(0.0f, 100.0f) < OtherBGM_Percent)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(SoundManager.BGM.BGM03, 1f, 1f, true);
		}else{
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(SoundManager.BGM.BGM01, 1f, 1f, true);
		}
	}

	//---------------------------------------------------------
	// アイテム効果エフェクトを出す用
	public void SetUseItemEffect(int idx)
	{
		// idx must be from 0 to 4, because the flag array has ItemUseEffect_MAX entries. Update
		// spawns the matching effect later.
		EffectItemUse[idx] = true;
	}
	//---------------------------------------------------------
	// 効果中判定用
	public bool GetUseItemEffect()
	{
		// True while any flag is still waiting for Update to spawn its effect. Once the effect
		// spawns, the flag is cleared even though the effect may still be playing.
		for(int i = 0; i < ItemUseEffect_MAX; ++i)
		{
			if(EffectItemUse[i])
			{
				return true;
			}
		}
		return false;
	}
	//---------------------------------------------------------
	//---------------------------------------------------------
	// BGMを２回鳴らさない為のOBJ取得
	public bool mainWipe()
	{
		// Reports whether the screen wipe is still moving.
		if(wipe.IsMove() == true)		// ワイプでTrue
		{
			return true;
		}
		return false;
	}

	public void SetExcavationDlgBGMFadeWaitTime()
	{
		// After 1 second, Update fades the BGM and clears the flag.
		BGM_ExcavationDlgFadeWaitTime = 1.0f;
		BGM_ExcavationDlgFadeWaitFlag = true;
	}
}
