/*
 * Click handler for one collection slot: a negative IconOffset plays the error sound, otherwise it
 * asks DialogController to switch from Collection to ExcavationDialog and fills that dialog with
 * the slot's index.
 */
using UnityEngine;

public class CollectionIconButton : MonoBehaviour {

	public int IconOffset=-1;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void butttonClick(){
		if (IconOffset < 0) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Error,1.0f);		// Se.

			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.OpenDialog, 1.0f);
		DialogController dialog_controller=GameObject.Find ("Dialogs").GetComponent<DialogController> ();
		if (dialog_controller != null) {
			// SetParam runs only when SetActiveDialog returns true, meaning a child named
			// ExcavationDialog was found.
			if(dialog_controller.SetActiveDialog("Collection", "ExcavationDialog",DialogController.DIALOGSTATE.STATE_COLLECTION_EXCAVATION)){
				ExacationDialog para=GameObject.Find ("ExcavationDialog").GetComponent<ExacationDialog> ();
				para.SetItemParam (IconOffset);
			}
		}
	}

	public void SetIconOffset(int idx){
		IconOffset = idx;
	}
}
