using UnityEngine;

public class Dialog_Excavation_OKBtn : MonoBehaviour {

	public bool push = false;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void ButttonClick (){
		push=true;
	}

	/// <summary>
	/// Clearing push on disable stops a press left from an earlier showing from closing the dialog
	/// when it reopens.
	/// </summary>
	public void OnDisable () {
		push = false;
	}

}
