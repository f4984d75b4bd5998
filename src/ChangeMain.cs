using UnityEngine;

public class ChangeMain : MonoBehaviour {

	private bool toMain = true;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if(toMain)
		{
			// The flag makes the load happen only once.
			Application.LoadLevel("GameMain");
			toMain = false;
		}
	}
}
