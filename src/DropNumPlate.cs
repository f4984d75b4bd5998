/*
 * Each frame shows the number of collected kinds as text and turns on exactly one of three sibling
 * marks, chosen by that count.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropNumPlate : MonoBehaviour {
	//テキスト
	Text dspText;
	GameObject mark000;
	GameObject mark050;
	GameObject mark100;

	// Use this for initialization
	void Start () {
		dspText = GetComponent<Text> ();
		mark000 = transform.parent.FindChild ("DropImage").gameObject;
		mark050 = transform.parent.FindChild ("DropImage050").gameObject;
		mark100 = transform.parent.FindChild ("DropImage100").gameObject;
	}

	// Update is called once per frame
	void Update () {
		int kindNum = SingletonMonoBehaviour<GameData>.Instance.save_data.Collection.GetKindNum ();
		// Below 50 DropImage shows, from 50 DropImage050, and DropImage100 only once the count
		// reaches COLLECTION_IMPLEMENTATION_MAX and that max is above 50; with max 100, counts 49,
		// 60 and 100 give the three marks in turn.
		if (kindNum < 50) {
			mark000.SetActive (true);
			mark050.SetActive (false);
			mark100.SetActive (false);
		} else {
			mark000.SetActive (false);
			mark050.SetActive (true);
			mark100.SetActive (false);
			if (kindNum >= SingletonMonoBehaviour<GameData>.Instance.COLLECTION_IMPLEMENTATION_MAX 
			    && SingletonMonoBehaviour<GameData>.Instance.COLLECTION_IMPLEMENTATION_MAX > 50) {
				mark000.SetActive (false);
				mark050.SetActive (false);
				mark100.SetActive (true);
			}
		}

		// If the Text was not found yet, it is fetched again and the number appears from the next
		// frame.
		if (dspText) {
			dspText.text = SingletonMonoBehaviour<GameData>.Instance.save_data.Collection.GetKindNum ().ToString ();
		} else {
			dspText = GetComponent<Text> ();
		}
	}
}
