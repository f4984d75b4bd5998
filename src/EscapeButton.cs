/*
 * Toggles a hidden-menu mode that hides the top and bottom menus and swaps which touch box is
 * active, and stores the choice in the save data's TopMenuHide option. Update reads that option
 * again every frame, so the save data, not the field, decides the state, and the click handler
 * writes both. Start has to find the canvases by name before the first Update can apply a saved
 * hidden state.
 */
using UnityEngine;
using UnityEngine.UI;

public class EscapeButton : MonoBehaviour {
	public bool menyu_hide = false;
	GameObject dispMenyuObj = null;
	GameObject hideMenyuObj = null;
	GameObject BottomMenuObj = null;
	bool restored = false;



	// Use this for initialization
	void Start () {
		GameObject MenuTopCanvas       = GameObject.Find("MenuTopCanvas");
		dispMenyuObj = MenuTopCanvas.transform.FindChild("MenuTopOpen").gameObject;
		hideMenyuObj = MenuTopCanvas.transform.FindChild("MenuTopClose").gameObject;
		GameObject MenuBottomCanvas    = GameObject.Find("MenuBottomCanvas");
		BottomMenuObj = MenuBottomCanvas.transform.FindChild("MenuBottomPanel").gameObject;
	}

	// Update is called once per frame
	void Update () {
		if(SingletonMonoBehaviour<GameData>.Instance.save_data.Option.TopMenuHide == 1){
			menyu_hide = true;
		}else{
			menyu_hide = false;
		}
		// 保存された非表示状態を最初のフレームで反映（名前で探すスクリプトのStart後）
		if(!restored){
			restored = true;
			// Only the hidden layout is applied here; when not hidden, the layout the scene starts
			// with is kept.
			if(menyu_hide){
				dispMenyuObj.SetActive (false);
				hideMenyuObj.SetActive (true);
				BottomMenuObj.SetActive (false);
			}
		}

		Button now_btn = GetComponent<Button>();
		// While the button's override sprite has one of these two names, the GameController flag
		// is set on every frame.
		if (now_btn.image.overrideSprite.name == "icon_escape_02" 
			|| now_btn.image.overrideSprite.name == "icon_insert_02") 
		{
			SingletonMonoBehaviour<GameController>.Instance.MenyuHideButtonTouch = true;
		}
	}

	public void butttonClick(){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide,1);
		// Both branches set MenyuHideButtonTouch, then flip the three menu objects and the saved
		// option together.
		if (menyu_hide) {
			SingletonMonoBehaviour<GameController>.Instance.MenyuHideButtonTouch = true;
			dispMenyuObj.SetActive (true);
			hideMenyuObj.SetActive (false);
			BottomMenuObj.SetActive (true);
			menyu_hide = false;
			SingletonMonoBehaviour<GameData>.Instance.save_data.Option.TopMenuHide = 0;
		}else{
			SingletonMonoBehaviour<GameController>.Instance.MenyuHideButtonTouch = true;
			dispMenyuObj.SetActive (false);
			hideMenyuObj.SetActive (true);
			BottomMenuObj.SetActive (false);
			menyu_hide = true;
			SingletonMonoBehaviour<GameData>.Instance.save_data.Option.TopMenuHide = 1;
		}
		GameController gCtrl = SingletonMonoBehaviour<GameController>.Instance;
		gCtrl.TopMenuHide = menyu_hide;
		// The normal touch box is active only while the menus show, and the wide one only while
		// they are hidden.
		if (gCtrl.TouchBoxObj) {
			if (!menyu_hide) {
				gCtrl.TouchBoxObj.SetActive (true);
			} else {
				gCtrl.TouchBoxObj.SetActive(false);
			}
		}
		if (gCtrl.TouchBoxObj_Wide) {
			if (!menyu_hide) {
				gCtrl.TouchBoxObj_Wide.SetActive (false);
			} else {
				gCtrl.TouchBoxObj_Wide.SetActive(true);
			}
		}
	}
}
