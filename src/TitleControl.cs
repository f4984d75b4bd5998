/*
 * Runs the title screen. Start loads save data, fades the screen in through a wipe, and starts the
 * title music. Each frame, Update swaps the start-button sprite. Once the wipe has stopped, the
 * name-change canvas is hidden and the wait has run out, a start-button tap is handled. Depending
 * on the network and the load result, the tap shows an error, opens the wipe, or opens the
 * name-change canvas, and GameMain loads once NameChangeEnd is true.
 */
using UnityEngine;
using System.Collections.Generic;	// Listを使うときに必要
using UnityEngine.UI;

public class TitleControl : SingletonMonoBehaviour<TitleControl> {
	public bool NameChangeEnd = true;

	bool NetError = false;
	ScreenWipe wipe;
	bool touch;
	GameObject tap2StartImage = null;
	float chgTime;
	int spPtn;
	bool NameChangeFlag = false;

	// インスペクタで設定する変数
	public float fadein_speed  = 1.0f;
	public float fadeout_speed = 1.0f;
	public float waitTime      = 1.0f;
	public float IMAGE_CHANGE_TIME = 0.3f;

	Sprite[] sp = new Sprite[2];
	GameObject nameChgObj;

	//--------------------------------------


	// Use this for initialization
	void Awake(){
		// 二つ目以降の生成はさせない
		if (this != Instance) {
			Debug.LogWarning(GetType() + "は既に作成されています。");
			Destroy(this.gameObject);
			return;
		}

	}

	void Start () {

		Screen.fullScreen = false;
		nameChgObj = GameObject.Find ("NameChange").transform.FindChild ("NameChangeCanvas").gameObject;
		nameChgObj.SetActive(false);

		// A successful load skips name entry. A failed load sets NameChangeFlag, so the first tap
		// opens the name-change canvas instead of leaving the title.
		if (GameData.Instance.Load ()) {
			NameChangeFlag = false;
			NameChangeEnd = true;
		} else {
			NameChangeFlag = true;
			NameChangeEnd = false;
		}

		// オブジェクト検索
		wipe = GameObject.Find("ScreenWipe").GetComponent<ScreenWipe>();
		if(wipe == null){
			Debug.LogError ("ScreenWipeが見つかりません", this);
		}

		// The wipe opens with zero time and then closes over fadein_speed. Update ignores input
		// while IsMove() reports this motion.
		wipe.SetVisible( true );
		wipe.Open( 0.0f, null );
		wipe.Show();
		wipe.Close( fadein_speed, null );

		tap2StartImage = GameObject.Find ("StartButtonImage");
		spPtn = 0;
		chgTime = IMAGE_CHANGE_TIME;

		sp[0] = Resources.Load<Sprite>("title_gamestart_01");
		sp[1] = Resources.Load<Sprite>("title_gamestart_02");

		touch = false;

		SoundManager.Instance.Init (false);
		SoundManager.Instance.PlayBgm(SoundManager.BGM.BGM04,1,1,true);
	}

	// Update is called once per frame
	void Update () {
		if (tap2StartImage) {
			chgTime -= 1.0f * Time.deltaTime;
			if (chgTime <= 0.0f) {
				Image image = tap2StartImage.GetComponent<Image>();
				if (image) {
					image.sprite = sp[spPtn];
					spPtn++;
					// Masking with 1 keeps spPtn at 0 or 1 (0, 1, 0, …), so the two sprites
					// alternate every IMAGE_CHANGE_TIME seconds.
					spPtn &= 1;
				}
				chgTime = IMAGE_CHANGE_TIME;
			}
		}

		//-----------------
		//	演出中はボタン判定をスキップ
		//-----------------

		if (wipe.IsMove()) {
			return;
		}

		if (nameChgObj.activeSelf) {
			return;
		}

		// This countdown only runs once the wipe and dialog are idle. Zeroing it lets later frames
		// pass straight through.
		waitTime -= 1.0f * Time.deltaTime;
		if (waitTime > 0.0f) {
			return;
		}
		waitTime = 0.0f;

		//-----------------

		if (touch == false) {
			GameObject startButtonObj = GameObject.Find ("StartButton");
			if (startButtonObj) {
				TitleButton button = startButtonObj.GetComponent<TitleButton> ();
				if (button && button.touch) {
					if (Application.internetReachability == NetworkReachability.NotReachable) {
						NetError = true;
						GameObject netObj = GameObject.Find ("NetError");
						if(netObj){
							GameObject netECanvas = netObj.transform.FindChild ("Canvas").gameObject;

							if (netECanvas) {
								netECanvas.SetActive (true);
							}
						}
					}
					// NetError is never cleared in this class, so after one offline tap every
					// later tap is reset and ignored.
					if (NetError == true) {
						button.touch = false;
						return;
					}
					if (NameChangeFlag == false) {
						wipe.Open (fadeout_speed, null);
						touch = true;
						SoundManager.Instance.PlaySe_OneShot (SoundManager.SE.Decide, 1.0f);
					} else {
						nameChgObj.SetActive (true);
						NameChangeEnd = false;
						touch = true;
						SoundManager.Instance.PlaySe_OneShot (SoundManager.SE.OpenDialog, 1.0f);
					}
				}
			}
		} else {
			// Once touch is set the button is no longer read. If name entry is pending, this waits
			// until NameChangeEnd turns true.
			if (NameChangeEnd) {
				// メインのシーンへ
				Application.LoadLevel ("GameMain");
			}
		}
	}
}
