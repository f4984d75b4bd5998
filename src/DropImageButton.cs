/*
 * Opens the reward dialog and pauses the game when a reward can be claimed; otherwise a click does
 * nothing.
 */
using UnityEngine;

public class DropImageButton : MonoBehaviour {


	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}



	public void butttonClick(){
		//リワード取得可能状態ならダイアログ飛ばす
		if (SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.rewardFlag != 0) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot (SoundManager.SE.Pickup_Best, 1f);
			SingletonMonoBehaviour<DialogController>.Instance.SetActiveDialog("main", "Reward", DialogController.DIALOGSTATE.STATE_REWARD);
			SingletonMonoBehaviour<GameController>.Instance.SetGamePause(true);
		}
	}
}
