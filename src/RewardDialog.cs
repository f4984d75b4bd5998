/*
 * Polls RewardOKButton on every frame. On a press it closes the Reward dialog to main, plays the
 * decide sound, clears the press, sets rewardFlag to 1 and saves at once. If Dialogs or its
 * controller is missing, the press stays set and is retried.
 */
using UnityEngine;

////==============================================================================
// <summary>
// App追加報酬獲得ダイアログ
// </summary>
//==============================================================================
public class RewardDialog : MonoBehaviour {
	void Start()
	{
	}

	void Update()
	{
		GameObject obj = GameObject.Find( "RewardOKButton" );
		if( obj ){
			ButtonCheck btn = obj.GetComponent<ButtonCheck>();
			if ( btn && btn.push ) {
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
				dlg.SetInactiveDialog( "Reward", "main", DialogController.DIALOGSTATE.STATE_NON );
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot( SoundManager.SE.Decide, 1.0f );
				btn.ResetButton();
				// Saving straight after setting the flag keeps it stored even if the game stops
				// before another save.
				SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.rewardFlag = 1;
				SingletonMonoBehaviour<GameData>.Instance.Save( true );
			}
		}
	}
}
