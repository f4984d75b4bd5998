/*
 * Polls the bottom-menu Item button every frame through ButtonCheck.push. While any of the first
 * three ScoopItemCount entries is above zero, it refuses with an error sound. Otherwise it opens
 * the Item dialog from the main screen, or switches to it from an Other-group dialog.
 */
using UnityEngine;

public class MenuBottomItem : MonoBehaviour {
	    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		ButtonCheck bc = GetComponent<ButtonCheck>();
        if(bc == null){
            return;
        }

        GameController gc = SingletonMonoBehaviour<GameController>.Instance;
        if(gc == null){
            return;
        }

        // 場面切り替え中
        if (gc.mainWipe() == true) {
            // Returning before push is checked leaves the press pending, so it takes effect once
            // the wipe ends.
            return;
        }
        
		if (bc.push)
		{
			// The error path resets push so the refused press is not retried every frame.
			if(SingletonMonoBehaviour<GameController>.Instance.ScoopItemCount[0] > 0f ||
			   SingletonMonoBehaviour<GameController>.Instance.ScoopItemCount[1] > 0f ||
			   SingletonMonoBehaviour<GameController>.Instance.ScoopItemCount[2] > 0f) {
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Error, 1f);
				bc.ResetButton();		
				return;
			}

            DialogController dc = SingletonMonoBehaviour<DialogController>.Instance;
            if(dc == null){
                return;
            }
            
			// 各小ダイアログの間はすぐに遷移させる
			if(dc.State == DialogController.DIALOGSTATE.STATE_NON){
				// Only opening from the main screen pauses the game, fades the BGM and hides the
				// icon ads.
				dc.SetActiveDialog("main", "Item", DialogController.DIALOGSTATE.STATE_ITEM);
				gc.SetGamePause(true);
                
                // BGMを移動させる
                SingletonMonoBehaviour<SoundManager>.Instance.FadeBGM(0.25f, 0f);
                
                // ダイアログ開くときは全ての広告を消したい
                SingletonMonoBehaviour<CMController>.Instance.AdHide_Icon();
                
			} else if (dc.State == DialogController.DIALOGSTATE.STATE_COLLECTION ||
                        dc.State == DialogController.DIALOGSTATE.STATE_EVALUATE ||
                        dc.State == DialogController.DIALOGSTATE.STATE_LOBI ||
                        dc.State == DialogController.DIALOGSTATE.STATE_OTHER) {
				// From the four Other-group states, the Other panel is swapped for Item without
				// another pause call.
				dc.SetActiveDialog("Other", "Item", DialogController.DIALOGSTATE.STATE_ITEM);
			}

			// The Decide sound and the reset happen for every state, including STATE_ITEM, where
			// nothing else changes.
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide, 1f);
			bc.ResetButton();
		}
	}
}
