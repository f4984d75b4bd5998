using UnityEngine;

/// <summary>
/// Attaches the spawned effect to the relic image, centred, with a fixed 150x scale.
/// </summary>
public class ExacavationNewEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject parent=GameObject.Find ("ObjImage");
		if (parent) {
			this.transform.SetParent (parent.transform);
			this.transform.localPosition = new Vector3 (0, 0, 0);
			this.transform.localScale = new Vector3 (150, 150, 1);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
