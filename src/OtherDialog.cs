/*
 * Help menu. Unless pause is set, every frame checks the six named buttons for a press. The first
 * pressed button in list order wins, so a later pressed one waits for another frame. Its index
 * picks an action: open a sub-dialog from Other through DialogController, or open the store page
 * in a browser.
 */
using UnityEngine;
using UnityEngine.UI;

//==============================================================================
// <summary>
// ヘルプダイアログ
// </summary>
//==============================================================================
public class OtherDialog : MonoBehaviour {
	/// <summary>
	/// While true, Update returns at once, and any press stays flagged until polling resumes.
	/// </summary>
	public bool pause;

	private string[] BtnObjNameList = new string[] {
		"OtherCollectionButton" ,
		"OtherLawButton",
		"OtherEvaluateButton" ,
		"OtherTutorialButton" ,
		"OtherNameChangeButton" ,
		"OtherCreditButton" ,
	};

	/// <summary>
	/// This must equal the length of BtnObjNameList; a larger value indexes past its end.
	/// </summary>
	private static int BtnObjNameListMax = 6;

	void Start()
	{
		pause = false;
	}

	void Update()
	{
		if (pause)
		{
			return;
		}

		int idx = -1;

		//---------------------------------------
		// どのボタンが押されたか判定
		GameObject obj = null;
		ButtonCheck btn = null;
		for(int i=0; i<BtnObjNameListMax; i++){
			obj = GameObject.Find( BtnObjNameList[i] );
			if (obj)
			{
				btn = obj.GetComponent<ButtonCheck>();
				if (btn && btn.push)
				{
					idx = i;
					Debug.Log( "PushButton : " + BtnObjNameList[i] );
					btn.ResetButton();
					// Only one button is handled per frame.
					break;
				}
			}
		}

		// The button has already been reset, so if Dialogs is missing this press is lost rather
		// than retried.
		if( idx >= 0 ){
			GameObject go = GameObject.Find("Dialogs");
			if (go == null)
			{
				return;
			}

			DialogController dlg = go.GetComponent<DialogController>();
			if (dlg == null)
			{
				return;
			}

			switch( idx ){
			case 0:		// コレクションダイアログ
						dlg.SetActiveDialog( "Other", "Collection", DialogController.DIALOGSTATE.STATE_COLLECTION);
						GameObject cObj = GameObject.Find("Collection");
						if (cObj)
						{
							CollectionDialog comp = cObj.GetComponent<CollectionDialog>();
							if (comp)
							{
								// Set after the Collection dialog is activated, so
								// CollectionDialog sees it on its next update.
								comp.EraseList = true;
							}
						}
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide, 1.0f);
						break;

			case 1:		// 特商法ダイアログ
						dlg.SetActiveDialog( "Other", "Low", DialogController.DIALOGSTATE.STATE_LOW);
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.OpenDialog, 1.0f);
						break;

			case 2:		// ストア評価
						// Opens the external store page and leaves the dialog state unchanged.
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sandtown&hl=ja");
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide, 1.0f);
						break;

			case 3:		// チュートリアルダイアログ
						dlg.SetActiveDialog( "Other", "Tutorial", DialogController.DIALOGSTATE.STATE_OTHER_TUTORIAL);
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.OpenDialog, 1.0f);
						break;

			case 4:		// 名前変更ダイアログ
						dlg.SetActiveDialog( "Other", "NameChange", DialogController.DIALOGSTATE.STATE_NAMECHG);
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide, 1.0f);
						break;

			case 5:		// クレジットダイアログ
						dlg.SetActiveDialog( "Other", "Credit", DialogController.DIALOGSTATE.STATE_CREDIT);
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.OpenDialog, 1.0f);
						break;
			}

		}

	}
}
