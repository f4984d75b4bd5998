/*
 * Polled every frame through ButtonCheck like the other bottom-menu buttons. It acts only when
 * push is set and no wipe is running. It maps the current DialogController state to one
 * SetInactiveDialog call back to main with STATE_NON.
 */
using UnityEngine;

/// <summary>
/// Bottom Main button. It closes the open Item or Other-group dialog and returns to the main screen.
/// </summary>
public class MenuBottomMain : MonoBehaviour {
	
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
            // The press stays pending during a wipe because push is not reset here.
            return;
        }
        
		if (bc.push)
		{
            DialogController dc = SingletonMonoBehaviour<DialogController>.Instance;
            if(dc == null){
                return;
            }
            
			// とにかくダイアログ閉じる
			if(dc.State == DialogController.DIALOGSTATE.STATE_NON){
				// With no dialog open there is nothing to close, so only the error sound plays.
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Error, 1f);
				
			} else if (dc.State == DialogController.DIALOGSTATE.STATE_COLLECTION ||
                        dc.State == DialogController.DIALOGSTATE.STATE_EVALUATE ||
                        dc.State == DialogController.DIALOGSTATE.STATE_LOBI ||
                        dc.State == DialogController.DIALOGSTATE.STATE_OTHER) {
				// All four Other-group states close the same Other panel.
				dc.SetInactiveDialog("Other", "main", DialogController.DIALOGSTATE.STATE_NON);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide, 1f);
                
                // BGMをピッチとかば戻しておく
                SingletonMonoBehaviour<SoundManager>.Instance.FadeBGM(0.25f, 0f);
                
			} else if (dc.State == DialogController.DIALOGSTATE.STATE_ITEM) {
				// The Item dialog closes the same way as the Other group, with the same sound and
				// BGM fade.
				dc.SetInactiveDialog("Item", "main", DialogController.DIALOGSTATE.STATE_NON);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide, 1f);
                
                // BGMをピッチとかば戻しておく
                SingletonMonoBehaviour<SoundManager>.Instance.FadeBGM(0.25f, 0f);
			}

			// Reset for every state, so a press in an unlisted state is dropped silently.
			bc.ResetButton();
		}
	}
}
