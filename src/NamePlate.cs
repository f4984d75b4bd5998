/*
 * Shows a fixed prefix plus a stored name in the Text on the same object.
 */
using UnityEngine;

public class NamePlate : MonoBehaviour {
	public string NameStr = string.Empty;
	
	// Use this for initialization
	void Awake () {
		// Set in Awake, so it overrides any value assigned in the Inspector before Start displays
		// it.
		NameStr = "原山";
	}
	
	void Start () {
		UnityEngine.UI.Text uihand = GetComponent<UnityEngine.UI.Text>();
		if(uihand) {
			// SetNamePlate later replaces the name and refreshes the text the same way.
			uihand.text = "砂町" + NameStr;
		}
	}

	// Update is called once per frame
	void Update () {
	}

	public void SetNamePlate(string name)
	{
		// 適当に入力
		NameStr = name;
		
		UnityEngine.UI.Text uihand = GetComponent<UnityEngine.UI.Text>();
		if(uihand) {
			uihand.text = "砂町" + NameStr;
		}
	}
	
	public string GetNamePlate()
	{
		return NameStr;
	}
}
