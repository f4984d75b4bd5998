/*
 * Shows the excavation record for one relic index. SetItemParam picks a rarity background and
 * loads the image, name, text, capped count and zero-padded number. It also arms a delayed
 * discovery effect when the save marks the relic as new. Update watches the OK button while ItemNo
 * is non-negative. On a push it closes to main or to Collection depending on
 * DialogController.State, clears the new mark and destroys the effect. Separately, Update counts
 * down waitTime and spawns the effect once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExacationDialog : MonoBehaviour {
	/// <summary>
	/// Stays -1 until SetItemParam runs, and Update ignores the OK button while it is negative.
	/// </summary>
	public int ItemNo=-1;

	private GameObject NewEffect;
	private GameObject NewEffect_Entity;
	private float waitTime;
	/// <summary>
	/// False while the effect is pending; set true once it is spawned or when the relic is not new.
	/// </summary>
	private bool effect_disp;

	// Use this for initialization
	void Start () {
		NewEffect=(GameObject)Resources.Load("Effect/effect_discover_02");
	}
	
	// Update is called once per frame
	void Update () {
		//OKボタン
		if (ItemNo >= 0) {
			Dialog_Excavation_OKBtn check = GameObject.Find ("ExcavationOK_Btn").GetComponent<Dialog_Excavation_OKBtn> ();
			if (check.push) {
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide,1.0f);		// Se.

				DialogController dialog_controller = GameObject.Find ("Dialogs").GetComponent<DialogController> ();
				// STATE_EXCAVATION returns to main; any other state returns to Collection.
				if (dialog_controller.State == DialogController.DIALOGSTATE.STATE_EXCAVATION) {
					dialog_controller.SetInactiveDialog ("ExcavationDialog", "main", DialogController.DIALOGSTATE.STATE_NON);
				} else {
					dialog_controller.SetInactiveDialog ("ExcavationDialog", "Collection", DialogController.DIALOGSTATE.STATE_COLLECTION);
				}

				// Reset here so one push is not handled again on the next frame.
				check.push = false;

				//NEWを落とす
				GameData gamedata = SingletonMonoBehaviour<GameData>.Instance;
				gamedata.save_data.Collection.ClearNovelty (ItemNo);


				if (NewEffect_Entity) {
					Destroy (NewEffect_Entity);
				}
			}
		}

		if (!effect_disp) {
			// Counts down in seconds independent of frame rate; SetItemParam starts it at 0.5.
			waitTime -= 1.0f * Time.deltaTime;
			if (waitTime <= 0.0f) {
				effect_disp = true;
				NewEffect_Entity=Instantiate(NewEffect);
			}

		}

	}

	public void SetItemParam(int itemNo){
		ExcavationData exc = SingletonMonoBehaviour<ExcavationData>.Instance;

		GameData gamedata = SingletonMonoBehaviour<GameData>.Instance;
		int rarity = SingletonMonoBehaviour<ExcavationData>.Instance.GetRarity (itemNo);

		//遺物のレアリティによる背景の差し替え
		int selectBG = 0;
		// For example, rarity 6–7 → 4, 4–5 → 3, 2–3 → 2, and anything lower → 1, the same pairing
		// CollectionDialog uses for frames.
		if (rarity > 5) {
			selectBG = 4;
		} else if (rarity > 3) {
			selectBG = 3;
		} else if (rarity > 1) {
			selectBG = 2;
		} else {
			selectBG = 1;
		}
		GameObject frame = GameObject.Find ("ExcavationNote");
		for (int i = 0; i < 4; i++) {
			int numBG = i + 1;
			// "D2" yields ObjBase_Rare01 to ObjBase_Rare04, and only the selected one stays
			// active.
			GameObject bg = frame.transform.FindChild ("ObjBase_Rare" + numBG.ToString ("D2")).gameObject;
			if (bg) {
				if (numBG == selectBG) {
					bg.SetActive (true);
				} else {
					bg.SetActive (false);
				}
			}
		}

		//遺物のイメージ割り当て
		GameObject objImage = GameObject.Find ("ObjImage");
		if (objImage) {
			Image Disp = objImage.GetComponent<Image> ();
			if (Disp) {
				Disp.sprite = Resources.Load("RellicCollection/" + exc.GetImageName(itemNo), typeof(Sprite))  as Sprite;
			}
		}

		//遺物のNew表示
		GameObject objNew = GameObject.Find ("New");
		if (objNew) {
			if (gamedata.save_data.Collection.IsNovelty (itemNo)) {
				// The New badge is shown by setting the y scale to x, and hidden by setting it to
				// 0, instead of using SetActive.
				objNew.transform.localScale = new Vector3 (objNew.transform.localScale.x, objNew.transform.localScale.x, 1);
				waitTime = 0.5f;
				effect_disp = false;
			} else {
				objNew.transform.localScale = new Vector3 (objNew.transform.localScale.x, 0, 1);
				effect_disp = true;
			}
		}

		//遺物のＩＤ
		GameObject objID = GameObject.Find ("KindNoText");
		if (objID) {
			Text txt = objID.GetComponent<Text> ();
			if (txt) {
				int keta=itemNo;
				// Pads to three digits: 7 → "007", 42 → "042", 123 → "123"; four or more digits
				// logs an error and shows "ERR".
				int ketsu=keta.ToString().Length;
				string str="ERR";
				if(ketsu==1){
					str=keta.ToString().Insert(0,"00");
				}else if(ketsu==2){
					str=keta.ToString().Insert(0,"0");
				}else if(ketsu==3){
					str=keta.ToString();
				}else{
					Debug.LogError("表示桁エラー"+keta.ToString());
				}



				txt.text = str;
			}
		}

		//遺物の名前
		GameObject objName = GameObject.Find ("ObjName");
		if (objName) {
			Text txt = objName.GetComponent<Text> ();
			if (txt) {
				txt.text = exc.GetExcavationNameText (itemNo);
			}
		}

		//遺物の所持数
		int num = gamedata.save_data.Collection.GetNum (itemNo);
		// The displayed count is capped at 9999.
		if (num > 9999) {
			num = 9999;
		}
		GameObject objNum = GameObject.Find ("GatherNum");
		if (objNum) {
			Text txt = objNum.GetComponent<Text> ();
			if (txt) {
				txt.text = num.ToString();
			}
		}

		//遺物の解説
		GameObject objExp = GameObject.Find ("ExcavationText");
		if (objExp) {
			Text txt = objExp.GetComponent<Text> ();
			if (txt) {
				txt.text = exc.GetExcavationExpositionText (itemNo);
			}
		}

		// Assigned last, so Update only reacts to OK after every field has been filled.
		ItemNo = itemNo;
	}


}
