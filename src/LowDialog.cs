/*
 * On every frame, looks for LowButton and, once it is pressed, closes the Low dialog back to
 * Other, plays the decide sound and clears the press. If Dialogs or its DialogController is
 * missing, the method returns before ResetButton, so the press is retried next frame.
 */
using UnityEngine;

//==============================================================================
// <summary>
// 特商法ダイアログ
// 他ボタンのスクリプトから直接呼ばれている
// </summary>
//==============================================================================
public class LowDialog : MonoBehaviour {

	void Start()
	{
	}

	void Update()
	{
		GameObject button = GameObject.Find( "LowButton" );
		if (button)
		{
			ButtonCheck btn = button.GetComponent<ButtonCheck>();
			if ( btn && btn.push)
			{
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

				dlg.SetInactiveDialog( "Low", "Other", DialogController.DIALOGSTATE.STATE_OTHER );
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot( SoundManager.SE.Decide, 1.0f );
				btn.ResetButton();
			}
		}
	}
}
