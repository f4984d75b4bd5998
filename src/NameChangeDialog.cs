/*
 * Edits the town name. Init loads the saved name into the input field, and NameChangeInput passes
 * new text to SetSunamachiName, which updates inputOK. Update polls NameChangeOKButton. On a press
 * on the title screen, it stores the name, hides the canvas, opens the wipe and signals
 * TitleControl. Otherwise it closes the dialog back to Other, updates the city text and name
 * plate, and saves.
 */
using UnityEngine;
using UnityEngine.UI;

//==============================================================================
// <summary>
// 砂町名チェンジダイアログ
// </summary>
//==============================================================================
public class NameChangeDialog : MonoBehaviour {
	string sunamachiName = string.Empty;
	/// <summary>
	/// Chooses the title-screen branch in Update over the in-game one.
	/// </summary>
	public bool TitleNameChange;
	/// <summary>
	/// NameChangeOKButton reads this to decide whether a click counts and which sprites to show.
	/// </summary>
	public bool inputOK;

	NameChangeOKButton ncOkBtn;

	void Start()
	{
		Init();
	}

	void Update()
	{
		// The lookup is retried on every frame until the button exists.
		if( ncOkBtn == null ){
			GameObject ncOk = GameObject.Find("NameChangeOKButton");
			if( ncOk ){
				ncOkBtn = ncOk.GetComponent<NameChangeOKButton>();
			}
		}
		if ( ncOkBtn && ncOkBtn.push ) {
			if( TitleNameChange ){
				ncOkBtn.ResetButton();
				// This branch sets the name in save data but does not call Save.
				SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.SunamachiName = sunamachiName;
				transform.FindChild("NameChangeCanvas").gameObject.SetActive(false);
				ScreenWipe wipe = GameObject.Find("ScreenWipe").GetComponent<ScreenWipe>();
				wipe.Open( 1.0f );
				SingletonMonoBehaviour<TitleControl>.Instance.NameChangeEnd = true;
			}else{
				GameObject go = GameObject.Find("Dialogs");
				if (go == null)
				{
					// Returning before ResetButton leaves the press set, so the close is retried
					// next frame.
					return;
				}

				DialogController dlg = go.GetComponent<DialogController>();
				if (dlg == null)
				{
					return;
				}
				dlg.SetInactiveDialog( "NameChange", "Other", DialogController.DIALOGSTATE.STATE_OTHER );
				ncOkBtn.ResetButton();

				GameObject cityName = GameObject.Find( "CityNameText" );
				if (cityName)
				{
					Text text = cityName.GetComponent<Text>();
					if (text)
					{
						text.text = "砂町" + sunamachiName;
					}
				}

				SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.SunamachiName = sunamachiName;

				GameObject city = GameObject.Find("CityNameText");
				if (city)
				{
					NamePlate comp = city.GetComponent<NamePlate>();
					if (comp)
					{
						comp.SetNamePlate(sunamachiName);
					}
				}
				SingletonMonoBehaviour<GameData>.Instance.Save( true );
			}
		}
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void Init()
	{
		sunamachiName = SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.SunamachiName;
		GameObject go = GameObject.Find("NameChangeInputField");
		if (go)
		{
			InputField input = go.GetComponent<InputField>();
			if (input)
			{
				input.text = sunamachiName;
			}
		}
		inputOK = true;
	}
	
	//--------------------------------------------------------------------------
	/// <summary>
	/// テキスト更新
	/// </summary>
	public void SetSunamachiName(string str)
	{
		sunamachiName = str;
		// Only an empty string fails. A single space, for example, has length 1 and sets inputOK
		// to true.
		if (sunamachiName.Length > 0)
		{
			inputOK = true;
		}
		else
		{
			inputOK = false;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Error, 1.0f);
		}
	}
}
