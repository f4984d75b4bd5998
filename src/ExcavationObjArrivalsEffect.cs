using UnityEngine;

// 発掘物が到着した演出
public class ExcavationObjArrivalsEffect : MonoBehaviour {
	// 親オブジェ
	GameObject parentObj;

	// Use this for initialization
	void Start () {
		if( parentObj ) {
			// The effect copies the owner's local position once; it does not follow it afterwards.
			transform.localPosition = parentObj.transform.localPosition;
			transform.localScale = new Vector3( 1.0f , 1.0f , 1.0f );
		}
	}

	// Update is called once per frame
	void Update () {
		// The effect lives only as long as its parent object and removes itself once that is
		// destroyed.
		if( parentObj == null) {
			Destroy( gameObject );
		}
	}

	// 親オブジェ設定
	public void SetParentObject( GameObject pobj) {
		parentObj = pobj;
	}
}
