using UnityEngine;

public class DialogTutorial : MonoBehaviour {
	/// <summary>
	/// Not read anywhere in these files.
	/// </summary>
	public int State=0;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
