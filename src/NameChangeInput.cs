/*
 * EndEdit copies the text of NameChangeInputField into NameChangeDialog.SetSunamachiName. The
 * field and the dialog are found by name on each call, and if either lookup fails nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;

//==============================================================================
// <summary>
// 砂町名チェンジ入力用テキスト
// </summary>
//==============================================================================
public class NameChangeInput : MonoBehaviour {

	void Start()
	{

	}

	void Update()
	{
		
	}

	//--------------------------------------------------------------------------
	/// <summary>
	///  砂町名チェンジダイアログの入力テキストに文字が入力された際、コールされる
	/// </summary>
	public void EndEdit()
	{
		// A fresh lookup on each call means no reference is kept between edits.
		GameObject go = GameObject.Find("NameChangeInputField");
		if( go ){
			InputField input = go.GetComponent<InputField>();
			if( input ){
				GameObject cng = GameObject.Find("NameChange");
				if( cng ){
					NameChangeDialog chg = cng.GetComponent<NameChangeDialog>();
					if( chg ){
						chg.SetSunamachiName( input.text );
					}
				}
			}
		}
	}
	
}
