using UnityEngine;
using UnityEngine.UI;

public class CollectionNumPlate : MonoBehaviour {

	private int kindNum;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		kindNum = SingletonMonoBehaviour<GameData>.Instance.save_data.Collection.GetKindNum();

		Text txt=GetComponent<Text>();
		if (txt) {
			// Shows found kinds against the implemented total, e.g. "12/50"; recomputed every
			// frame.
			txt.text = kindNum.ToString() + "/" + SingletonMonoBehaviour<GameData>.Instance.COLLECTION_IMPLEMENTATION_MAX.ToString();
		}

	}
}
