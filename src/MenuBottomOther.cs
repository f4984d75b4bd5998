/*
 * Polls the bottom-menu Other button. It opens the Other dialog from the main screen, steps back
 * to Other from its sub-dialogs, or switches to Other from Item.
 */
using UnityEngine;

public class MenuBottomOther : MonoBehaviour {
	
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
            return;
        }
        
		if (bc.push)
		{
            DialogController dc = SingletonMonoBehaviour<DialogController>.Instance;
            if(dc == null){
                return;
            }
            
			if(dc.State == DialogController.DIALOGSTATE.STATE_NON){
				dc.SetActiveDialog("main", "Other", DialogController.DIALOGSTATE.STATE_OTHER);
				// Only opening from the main screen pauses the game, fades the BGM and hides the
				// icon ads.
				gc.SetGamePause(true);
                
                // BGMを移動させる
                SingletonMonoBehaviour<SoundManager>.Instance.FadeBGM(0.25f, 0f);
                               
                // ダイアログ開くときは全ての広告を消したい
                SingletonMonoBehaviour<CMController>.Instance.AdHide_Icon();
                
			} else if (dc.State == DialogController.DIALOGSTATE.STATE_COLLECTION ||
                        dc.State == DialogController.DIALOGSTATE.STATE_EVALUATE ||
                        dc.State == DialogController.DIALOGSTATE.STATE_LOBI) {
				// The Collection, Evaluate and Lobi states all return through the Collection panel
				// to Other.
				dc.SetInactiveDialog("Collection", "Other", DialogController.DIALOGSTATE.STATE_OTHER);
				
			} else if (dc.State == DialogController.DIALOGSTATE.STATE_ITEM) {
				// Item is swapped for Other with SetActiveDialog rather than closed.
				dc.SetActiveDialog("Item", "Other", DialogController.DIALOGSTATE.STATE_OTHER);
			}

			// STATE_OTHER itself is not listed, so pressing while Other is open only plays this
			// sound.
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide, 1f);
			bc.ResetButton();
		}
	}
}
