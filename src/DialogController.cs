/*
 * Owns thirteen child dialog objects and switches between them, optionally through a ScreenWipe
 * fade. SetActiveDialog opens a dialog and SetInactiveDialog closes one. Each looks up a FADETIME
 * entry for its source and destination pair. When outTime is positive, it stores the target dialog
 * and final state, starts the wipe and hands over to Update's four fade states; otherwise it
 * switches at once. Update waits for the wipe to stop, runs Close with inTime, swaps the active
 * dialogs and handles BGM or unpausing, then moves to the stored state after the second wait.
 */
using UnityEngine;

// Dialogのモードコントロール
// 入力を受け付けるパネル
public class DialogController : SingletonMonoBehaviour<DialogController> {
	/// <summary>
	/// Update does nothing in the states after the four fade states; other code reads them, for
	/// example ExacationDialog checks STATE_EXCAVATION.
	/// </summary>
	public enum DIALOGSTATE{
		STATE_NON=0,				//通常時入力受付しない
		STATE_DLGIN_FADE_OUT,
		STATE_DLGIN_FADE_IN,
		STATE_DLGOUT_FADE_OUT,
		STATE_DLGOUT_FADE_IN,
		STATE_EXCAVATION,			//Main参照
		STATE_OTHER,				//Other参照
		STATE_NAMECHG,				//NameChange参照
		STATE_EVALUATE,				//Evaluate参照
		STATE_TUTORIAL,				//チュートリアル
		STATE_OTHER_TUTORIAL,		//チュートリアル(コラボ用操作確認)
		STATE_PERFORMANCE,			//演出
		STATE_CREDIT,				//クレジット
		STATE_LOBI,					//ロビー
		STATE_COLLECTION,			//コレクション画面
		STATE_COLLECTION_EXCAVATION,//コレクション->発掘調書
		STATE_ITEM,					//アイテム画面
		STATE_SHOP,					//ショップ画面
		STATE_LOW,					//充電切れ
		STATE_REWARD,				//完了報酬演出

		STATE_MAX
	}

	//DialogStatus
	public DIALOGSTATE State = DIALOGSTATE.STATE_NON;
	/// <summary>
	/// Set only when a fade starts; Update reads it after the first wipe half finishes.
	/// </summary>
	private DIALOGSTATE AfterFadeState;
	private GameObject AfterFadeDialog;


	//画面遷移先情報構造体
	[System.Serializable]
	public class FADETIME
	{
		public string	name_debug;
		public string	name_src;
		public string	name_dst;
		public float	outTime;
		public float	inTime;
		public FADETIME(string src,string dst,float outtime,float intime){
			name_src=src;
			name_dst=dst;
			outTime=outtime;
			inTime=intime;
		}
	}

	/// <summary>
	/// Must equal sptName's length, because Awake indexes both arrays up to this count.
	/// </summary>
	static int DialogKindMax=13;

	//Window遷移時間管理
	private ScreenWipe wipe;
	public FADETIME[] FadeTimeList;
	/// <summary>
	/// Index of the running transition in FadeTimeList, or -1. The fade states are only entered
	/// when it is non-negative, because timefade stays 0 otherwise.
	/// </summary>
	public int ExecFadeptn=-1;
	/// <summary>
	/// Chance out of 100 of BGM04 instead of BGM02; for example, 30 gives Random.Range(0,100)&lt;30
	/// roughly three times in ten.
	/// </summary>
	public float OtherBGM_Percent;

	/// <summary>
	/// Returns the first matching pair; -1 means no match, which callers treat as a zero fade, so
	/// the switch is immediate.
	/// </summary>
	public int AcquisitionPattern(string src,string dst){
		for( int i = 0, max = FadeTimeList.Length; i < max; i++ ){
			if(FadeTimeList[i].name_src==src && FadeTimeList[i].name_dst==dst){
				return i;
			}
		}
		return -1;
	}



	/// <summary>
	/// Child object names; their order fixes the indices used below: 1 Other, 2 Evaluate, 3
	/// Tutorial, 5 Lobi, 7 Collection, 8 Item.
	/// </summary>
	private string[] sptName={"ExcavationDialog","Other","Evaluate","Tutorial","Credit","Lobi","NameChange","Collection","Item","SHOP","Preformance","Low","Reward"};
	GameObject[] Dialogs= new GameObject[DialogKindMax];

	void Awake(){
		//Dialogの取得  リソース読み込み
		for(int i=0;i<DialogKindMax;i++){
			Dialogs[i] = transform.FindChild(sptName[i]).gameObject;
			// The Tutorial object itself stays active; only its TutorialCanvas is hidden, and
			// SetActiveDialog shows it again.
			if (i == 3) {
				Dialogs [i].transform.FindChild ("TutorialCanvas").gameObject.SetActive(false);
			}
			else if(Dialogs[i]!=null){
				Dialogs [i].SetActive (false);
			}
		}
		State = DIALOGSTATE.STATE_NON;
		ExecFadeptn = -1;

	}

	void Start () {
		//Window遷移時間管理
		wipe= GameObject.Find ("ScreenWipe").GetComponent<ScreenWipe> ();
		if (wipe == null) {
			Debug.LogError ("ScreenWipeが見つかりません", this);
		}
	}

	void Update () {
		GameController gc=SingletonMonoBehaviour<GameController>.Instance;
		switch (State) {
		case DIALOGSTATE.STATE_NON:
			break;

		case DIALOGSTATE.STATE_DLGIN_FADE_OUT:
			// Waits for the wipe started in SetActiveDialog to stop, then swaps dialogs while the
			// Close wipe runs.
			if (wipe.IsMove () == false) {
				//画面を隠してからOpenして遷移先をActiveにする（フェードアウトして遷移先がフェードインしていく）
				wipe.Close (FadeTimeList [ExecFadeptn].inTime);
				State = DIALOGSTATE.STATE_DLGIN_FADE_IN;

				//Other
				if (FadeTimeList [ExecFadeptn].name_src == "Other" && FadeTimeList [ExecFadeptn].name_dst == "Collection") {
					Dialogs [1].SetActive (false);
				}
				else if (FadeTimeList [ExecFadeptn].name_src == "Other") {
					Dialogs [1].SetActive (false);
					Dialogs [2].SetActive (false);
					Dialogs [5].SetActive (false);		//disable more
					Dialogs [7].SetActive (false);		//disable more
				}
				if (FadeTimeList [ExecFadeptn].name_src == "Item") {
					Dialogs [8].SetActive (false);
				}
				AfterFadeDialog.SetActive (true);
				// Music is chosen only when entering Other or Item from outside that pair, so
				// moving between Other and Item keeps the current BGM.
				if (FadeTimeList [ExecFadeptn].name_dst == "Other" || FadeTimeList [ExecFadeptn].name_dst == "Item") {
					if(FadeTimeList[ExecFadeptn].name_src!="Other" && FadeTimeList[ExecFadeptn].name_src!="Item"){
						if (Random.Range (0f, 100f) < OtherBGM_Percent) {
							SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(SoundManager.BGM.BGM04,1.0f,1.0f,true);
						} else {
							SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(SoundManager.BGM.BGM02,1.0f,1.0f,true);
						}
					}
				}
				if (FadeTimeList [ExecFadeptn].name_dst == "NameChange") {
					NameChangeDialog nameChange = GameObject.Find ("NameChange").GetComponent<NameChangeDialog> ();
					if (nameChange) {
						nameChange.Init ();
					}
				}


			}
			break;

		case DIALOGSTATE.STATE_DLGIN_FADE_IN:
			//画面を表示してから次のステートへ遷移する
			if (wipe.IsMove () == false) {
				// Second half done; the state requested by the caller takes over.
				State = AfterFadeState;
			}
			break;

		case DIALOGSTATE.STATE_DLGOUT_FADE_OUT:
			if (wipe.IsMove () == false) {
				//画面を隠してからCloseして遷移元を非Activeにする（フェードアウトして遷移先がフェードインしていく）
				wipe.Close (FadeTimeList [ExecFadeptn].inTime);
				// On the close path, the dialog being closed is hidden here, while the screen is
				// still behind the wipe.
				AfterFadeDialog.SetActive (false);
				State = DIALOGSTATE.STATE_DLGOUT_FADE_IN;

				///Other
				if (FadeTimeList [ExecFadeptn].name_src == "Other") {
					Dialogs [2].SetActive (false);
					Dialogs [5].SetActive (false);		//disable more
					Dialogs [7].SetActive (false);		//disable more
				}
				if (FadeTimeList [ExecFadeptn].name_dst == "Other") {
					Dialogs [1].SetActive (true);
				}
				// Returning to main unpauses the game, restarts the main BGM and shows ads; the
				// full-screen ad is skipped while an item effect is in use.
				if (FadeTimeList [ExecFadeptn].name_dst == "main") {
					gc.SetGamePause (false);
					gc.MainBgmStart ();
					SingletonMonoBehaviour<CMController>.Instance.AdShow_Icon();
					if(!gc.GetUseItemEffect()){
						SingletonMonoBehaviour<CMController>.Instance.SetFullScreenAd();
					}
				}

			}
			break;

		case DIALOGSTATE.STATE_DLGOUT_FADE_IN:
			//画面を表示してから次のステートへ遷移する
			if (wipe.IsMove () == false) {
				State = AfterFadeState;
			}
			break;

		case DIALOGSTATE.STATE_EXCAVATION:
			break;

		case DIALOGSTATE.STATE_NAMECHG:
			break;

		case DIALOGSTATE.STATE_EVALUATE:
			break;

		case DIALOGSTATE.STATE_TUTORIAL:
			break;

		case DIALOGSTATE.STATE_PERFORMANCE:
			break;

		case DIALOGSTATE.STATE_CREDIT:
			break;

		case DIALOGSTATE.STATE_LOBI:
			break;

		case DIALOGSTATE.STATE_COLLECTION:
			break;

		case DIALOGSTATE.STATE_COLLECTION_EXCAVATION:
			break;

		case DIALOGSTATE.STATE_ITEM:
			break;

		case DIALOGSTATE.STATE_SHOP:
			break;

		case DIALOGSTATE.STATE_LOW:
			break;

		case DIALOGSTATE.STATE_REWARD:
			break;
		}

	}




	//画面Open
	public bool SetActiveDialog(string srcName,string dstName,DIALOGSTATE mode){
		// Dialogs are matched by object name; false means no child is named dstName, so callers
		// can skip their setup.
		if (Dialogs != null) {
			foreach (GameObject go in Dialogs) {
				if (go == null) {
					continue;
				}
				if (go.name == dstName) {
					{
						//DataSearch
						ExecFadeptn = AcquisitionPattern (srcName, dstName);
						float timefade=0.0f;
						if (ExecFadeptn >= 0) {
							timefade=FadeTimeList [ExecFadeptn].outTime;
						}

						// Positive only when a pattern matched and its outTime is above zero.
						if (timefade > 0) {
							AfterFadeState = mode;
							State = DIALOGSTATE.STATE_DLGIN_FADE_OUT;
							AfterFadeDialog = go;
							wipe.SetVisible (true);
							wipe.Open (timefade);
							wipe.Show ();//一回もOpenの無いImageを動かすとバグる
						} else {
							// The immediate path repeats the fade path's side effects; the
							// Tutorial handling below runs only here.
							go.SetActive (true);
							State = mode;

							//Other
							if (srcName == "Other" && dstName == "Collection") {
								Dialogs [1].SetActive (false);
							}
							if (dstName == "Other" || dstName == "Item") {
								if(srcName!="Other" && srcName!="Item"){
									if (Random.Range (0f, 100f) < OtherBGM_Percent) {
										SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(SoundManager.BGM.BGM04,1.0f,1.0f,true);
									} else {
										SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(SoundManager.BGM.BGM02,1.0f,1.0f,true);
									}
								}
							}
							if (dstName == "NameChange") {
								NameChangeDialog nameChange = GameObject.Find ("NameChange").GetComponent<NameChangeDialog> ();
								if (nameChange) {
									nameChange.Init ();
								}
							}

							//チュートリアルへの遷移は、起動経路を0にしてから次へ
							if (srcName == "Other" && dstName == "Tutorial") {
								TutorialDialog tuto = Dialogs [3].GetComponent<TutorialDialog> ();
								if (tuto) {
									tuto.SetTutoNum (99);
								}
							}
							if (dstName == "Tutorial") {
								Dialogs [3].transform.FindChild ("TutorialCanvas").gameObject.SetActive (true);
								// The game stays paused while the tutorial canvas is shown.
								SingletonMonoBehaviour<GameController>.Instance.SetGamePause (true);
							}
						}

						return true;
					}

				}
			}
		}
		return false;
	}

	//画面Inactive
	public void SetInactiveDialog(string srcName,string dstName, DIALOGSTATE nextMode){
		if (Dialogs != null) {
			foreach (GameObject go in Dialogs) {
				if (go == null) {
					continue;
				}
				if (go.name == srcName) {
					ExecFadeptn = AcquisitionPattern (srcName, dstName);
					float timefade=0.0f;
					if (ExecFadeptn >= 0) {
						timefade = FadeTimeList [ExecFadeptn].outTime;
					}
					if (timefade > 0) {
						AfterFadeState = nextMode;
						State = DIALOGSTATE.STATE_DLGOUT_FADE_OUT;
						AfterFadeDialog = go;
						wipe.SetVisible (true);
						wipe.Open (timefade);
						wipe.Show ();//一回もOpenの無いImageを動かすとバグる

					} else {
						GameController gc=SingletonMonoBehaviour<GameController>.Instance;


						// State is set first so the STATE_NON check below sees nextMode.
						State = nextMode;
						//停止を解除しないと、メインに戻れない
						if(State==DIALOGSTATE.STATE_NON){
							gc.SetGamePause (false);
						}
						if(dstName=="main"){
							gc.SetGamePause (false);
							// Closing ExcavationDialog or Tutorial to main unpauses without
							// restarting the main BGM.
							if (srcName != "ExcavationDialog" && srcName!="Tutorial" ) {
								gc.MainBgmStart();
							}
						}
						//Other
						if (srcName == "Other") {
							Dialogs [2].SetActive (false);
							Dialogs [5].SetActive (false);		//disable more
							Dialogs [7].SetActive (false);		//disable more
						}
						if (dstName == "Other") {
							Dialogs [1].SetActive (true);
						}


						// The closed dialog is deactivated last, after its siblings are adjusted.
						go.SetActive (false);
					}





					break;
				}
			}
		}
	}
}
