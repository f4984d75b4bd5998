/*
 * OK button for the name change dialog. Start loads three sprites. On every frame, Update mirrors
 * NameChangeDialog.inputOK onto the button's look, and buttonCheck sets push only while the input
 * is valid. NameChangeDialog polls push and clears it with ResetButton, and OnDisable clears it as
 * well.
 */
using UnityEngine;
using UnityEngine.UI;

//==============================================================================
/// <summary>
// 砂町名チェンジダイアログの[ＯＫ]のブタンのスクリプト
// </summary>
//==============================================================================
public class NameChangeOKButton : MonoBehaviour {
	public bool push = false;

	/// <summary>
	/// Loaded from the Icon folder: 0 is normal and highlighted, 1 is pressed, and 2 is used for
	/// every state while the input is invalid.
	/// </summary>
	string[] BtnGrp = { "icon_okay_01", "icon_okay_02", "icon_okay_03" };
	private Sprite[] okbtn = new Sprite[3];

	NameChangeDialog ncDlg = null;

	void Start()
	{
		okbtn[0] = Resources.Load<Sprite>("Icon/" + BtnGrp[0] );
		okbtn[1] = Resources.Load<Sprite>("Icon/" + BtnGrp[1] );
		okbtn[2] = Resources.Load<Sprite>("Icon/" + BtnGrp[2] );
	}
	void Update()
	{
		if( ncDlg == null ){
			GameObject go = GameObject.Find("NameChange");
			if (go)
			{
				ncDlg = go.GetComponent<NameChangeDialog>();
			}
		}
		if (ncDlg)
		{
			Button btn;
			SpriteState ss = new SpriteState();
			Image im;

			// 入力テキストにNameチェンジワードが入力されているか
			if( ncDlg.inputOK ){
				btn = GetComponent<Button>();
				ss = new SpriteState();
				im = GetComponent<Image>();
				ss.highlightedSprite = okbtn[0];
				ss.pressedSprite = okbtn[1];
				// With valid input, no disabled sprite is set.
				ss.disabledSprite = null;
				btn.spriteState = ss;
				im.sprite = okbtn[0];
			}else{
				btn = GetComponent<Button>();
				ss = new SpriteState();
				im = GetComponent<Image>();
				ss.highlightedSprite = okbtn[2];
				ss.pressedSprite = okbtn[2];
				ss.disabledSprite = okbtn[2];
				btn.spriteState = ss;
				im.sprite = okbtn[2];
			}
		}
	}

	/// <summary>
	/// ボタンフラグをセット
	/// </summary>
	public void buttonCheck()
	{
		if( ncDlg == null ){
			GameObject go = GameObject.Find("NameChange");
			if (go)
			{
				ncDlg = go.GetComponent<NameChangeDialog>();
			}
		}
		// 入力テキストにNameチェンジワードが入力されていて、ボタンを押したら
		if (ncDlg && ncDlg.inputOK)
		{
			// Clicks while inputOK is false leave push unset and play no sound.
			push = true;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide, 1.0f);
		}
	}

	//--------------------------------------------------------------------------
	public void ResetButton()
	{
		push = false;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// サブダイアログ再表示
	/// </summary>
	public void OnDisable()
	{
		// 画面が戻ったとき、ボタンの押下状態を解除する
		ResetButton();
	}
}
