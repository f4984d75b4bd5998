using UnityEngine;

public class ExcavationObjHollCollision : MonoBehaviour {
	// 当たったか
	public bool hit;

	// Use this for initialization
	void Start () {
		hit = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Any trigger sets hit, and nothing here ever clears it.
	/// </summary>
	void OnTriggerEnter2D( Collider2D c ) {
		hit = true;
	}
}
