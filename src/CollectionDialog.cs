/*
 * Builds the relic collection grid once per enable. On the first Update with EraseList set, it
 * gathers the indices of active ExcavationData entries and instantiates one "CollectionDataLIne"
 * prefab per row of three. Each slot gets either an undiscovered placeholder or a rarity frame
 * plus relic image, and the rows are parented under "CollectionContent". Each slot's
 * CollectionIconButton receives the item index, or -1 when undiscovered. OnDisable destroys the
 * rows and sets EraseList so the grid is rebuilt the next time it is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CollectionDialog : MonoBehaviour {

	/// <summary>
	/// Upper bound of item indices scanned; ItemNoList has this size, so activeNum can never
	/// overrun it.
	/// </summary>
	static int CLOLLECTION_MAX =100;
	/// <summary>
	/// Slots per row; must match the three names in ImageBase and Image.
	/// </summary>
	static int LineItemMax=3;
	private List<GameObject> IconObjList=new List<GameObject>();

	/// <summary>
	/// When true, the next Update rebuilds the grid; it is public, so other code can request a
	/// rebuild.
	/// </summary>
	public bool EraseList = true;


	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

 		ExcavationData exc = SingletonMonoBehaviour<ExcavationData>.Instance;

		if (EraseList) {
			//消去
			IconObjList.Clear();
	
			//生成
			GameObject obj = (GameObject)Resources.Load("CollectionDataLIne");
			// A compacted list of active indices; only the first activeNum entries are valid.
			int[] ItemNoList = new int[CLOLLECTION_MAX];
			int activeNum = 0;
			for (int i = 0; i < CLOLLECTION_MAX; i++) {
				if (exc.GetIsActive (i)) {
					ItemNoList [activeNum] = i;
					activeNum++;
				}
			}
			// Running position into ItemNoList across all rows; it is not reset per row.
			int kind = 0;
			// Ceiling division: 7 active items give 7/3=2 rows plus one for remainder 1, so 3
			// rows, with the last row's two spare slots hidden.
			int maxline = activeNum / LineItemMax;
			int mod = activeNum % LineItemMax;
			if (mod > 0) {
				maxline++;
			}
			string[] ImageBase={ "LeftImageBase", "CenterImageBase", "RightImageBase" };
			string[] Image ={ "LeftImage", "CenterImage", "RightImage" };
			int itemNo = 0;
			for (int i = 0; i < maxline; i++) {
				GameObject newObj = Instantiate (obj);
				for (int j = 0; j < LineItemMax; j++) {
					//空の時は非表示
					if (kind >= activeNum) {
						// Slots past the last active item are hidden rather than filled.
						GameObject child=newObj.transform.FindChild (ImageBase [j]).gameObject;
						child.SetActive (false);
						continue;
					}
					itemNo = ItemNoList [kind];
					GameData gamedata = SingletonMonoBehaviour<GameData>.Instance;
					// Whether a relic is discovered comes from the saved count; zero or less shows
					// the placeholder.
					int dataNum = gamedata.save_data.Collection.GetNum (itemNo);

					//未発見
					if (dataNum <= 0) {
						GameObject child = newObj.transform.FindChild (ImageBase [j]).gameObject;
						if (child) {
							UnityEngine.UI.Image img = child.GetComponent ("Image") as UnityEngine.UI.Image;
							if (img) {
								img.sprite = Resources.Load ("RellicCollection/collection_undiscover_01", typeof(Sprite)) as Sprite;
								GameObject subchild = child.transform.FindChild (Image[j]).gameObject;
								if (subchild) {
									subchild.SetActive (false);
								}
								GameObject subsubchild = child.transform.FindChild ("CollectionButton").gameObject;
								if (subsubchild) {
									CollectionIconButton icon=subsubchild.GetComponent<CollectionIconButton>();
									// -1 makes CollectionIconButton play the error sound instead
									// of opening the dialog.
									icon.SetIconOffset (-1);
								}
							}
						}
					}
					//発見
					else{
						int rarity = exc.GetRarity(itemNo);
						// Rarity picks one of four frames, mapped by GetBaseImageName.
						string base_rsc = GetBaseImageName (itemNo, rarity);

						GameObject child = newObj.transform.FindChild (ImageBase [j]).gameObject;
						if (child) {
							UnityEngine.UI.Image img = child.GetComponent ("Image") as UnityEngine.UI.Image;
							if (img) {
								img.sprite = Resources.Load ("RellicCollection/" + base_rsc, typeof(Sprite)) as Sprite;
							}
							GameObject subchild = child.transform.FindChild (Image[j]).gameObject;
							if (subchild) {
								UnityEngine.UI.Image subimg = subchild.GetComponent ("Image") as UnityEngine.UI.Image;
								if (subimg) {
									subimg.sprite = Resources.Load ("RellicCollection/" + exc.GetImageName(itemNo), typeof(Sprite)) as Sprite;
								}
							}
							GameObject subsubchild = child.transform.FindChild ("CollectionButton").gameObject;
							if (subsubchild) {
								CollectionIconButton icon=subsubchild.GetComponent<CollectionIconButton>();
								icon.SetIconOffset (itemNo);
							}
						}


					}

					//最終調整
					kind++;
				}
				if (newObj) {
					GameObject parent = GameObject.Find("CollectionContent");
					if (parent != null) {
						// Without "CollectionContent" the row stays at the root but is still
						// tracked for destruction.
						newObj.transform.SetParent (parent.transform);
					}
					// Scale and z are reset after parenting because SetParent keeps the world
					// transform by default.
					newObj.transform.localScale = new Vector3 (1, 1, 1);
					newObj.transform.localPosition = new Vector3 (newObj.transform.localPosition.x, newObj.transform.localPosition.y, 0);
					IconObjList.Add (newObj);
				}
			}


			// Cleared so the grid is built once instead of every frame.
			EraseList = false;
		}
	}

	string GetBaseImageName(int idx,int rarity){
		// Rarity pairs share a frame: 0–1 → 01, 2–3 → 02, 4–5 → 03, 6–7 → 04; any other value
		// keeps 01. For example, rarity 5 gives relic_iconbase_03.
		string data="relic_iconbase_01";
		switch(rarity){
		case 0:
		case 1:
			data="relic_iconbase_01";
			break;
		case 2:
		case 3:
			data="relic_iconbase_02";
			break;
		case 4:
		case 5:
			data="relic_iconbase_03";
			break;
		case 6:
		case 7:
			data="relic_iconbase_04";
			break;
		}
		return data;
	}

	void OnDisable(){
		// Destroys the rows; the list itself is emptied by Update before the next rebuild.
		int max = IconObjList.Count;
		for (int i = 0; i < max; i++) {
			Destroy (IconObjList [i]);
		}

		EraseList = true;
	}
}
