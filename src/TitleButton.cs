/*
 * Makes the title start button blink by swapping between two sprites every IMAGE_CHANGE_TIME
 * seconds, and records in touch that ButtonCheck was called.
 */
using UnityEngine;

public class TitleButton : MonoBehaviour {

	public float IMAGE_CHANGE_TIME = 0.3f;
	public bool touch;
	private float chgTime;
	private Sprite[] sp = new Sprite[2];
	private int spPtn;

	// Use this for initialization
	void Start () {
		touch = false;
		spPtn = 0;
		chgTime = IMAGE_CHANGE_TIME;

		sp[0] = Resources.Load<Sprite>("title_gamestart_01");
		sp[1] = Resources.Load<Sprite>("title_gamestart_02");
	}
	
	// Update is called once per frame
	void Update () {

		chgTime -= 1f * Time.deltaTime;
		if(chgTime <= 0f)
		{
			UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image>();
			if(image)
			{
				image.sprite = sp[spPtn];
				++spPtn;
				// Masking with 1 wraps the index 0, 1, 0, 1; the timer resets even if no Image is
				// found.
				spPtn &= 1;
			}
			chgTime = IMAGE_CHANGE_TIME;
		}
	}

	public void ButtonCheck()
	{
		touch = true;
	}
}
