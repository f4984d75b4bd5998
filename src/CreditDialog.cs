/*
 * Polls the "CreditButton" ButtonCheck every frame and, once it reports a push, closes Credit back
 * to Other, plays the decide sound, and resets the button so the close fires only once.
 */
using UnityEngine;

public class CreditDialog : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//戻るボタン
		{
			GameObject obj=GameObject.Find ("CreditButton");
			if (obj) {
				ButtonCheck check = obj.GetComponent<ButtonCheck> ();
				if (check && check.push == true) {
					GameObject dir = GameObject.Find ("Dialogs");
					if (dir == null) {
						return;
					}
					DialogController con = dir.GetComponent<DialogController> ();
					if (con == null) {
						return;
					}
					con.SetInactiveDialog ("Credit", "Other", DialogController.DIALOGSTATE.STATE_OTHER);

					SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide,1.0f);		// Se.

					check.ResetButton ();


				}
			}
		}
	
	}
}
