using UnityEngine;

// セーブロードテスト用Btn
public class LoadTestScript_SNS_BTN : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Empty handler kept as a button target.
	/// </summary>
	public void LoadTest()
	{
	}

	public void SaveTest()
	{
	}

	public void adtest()
	{
		// Writes the capture relative to the platform's default screenshot location.
		Application.CaptureScreenshot("screenshot.png");
	}
}
