/*
 * Shares a text from ExecData, chosen by btnType and followed by a hashtag, along with a fresh
 * screenshot. isPosting blocks a second post until the coroutine finishes. Update flags the menu
 * hide button when the button's override sprite has a given name.
 */
using UnityEngine;
using System.Collections;

public class SnsButton : MonoBehaviour
{
	public enum BTN_TYPE : int
	{
		/// <summary>
		/// The cast value of btnType is passed to GetSnsText.
		/// </summary>
		SNSBUTTON_MAIN = 0,
		SNSBUTTON_EXCAVATION = 1,
	}

	public BTN_TYPE btnType;
	
	void Start ()
	{
		isPosting = false;
	}

	bool isPosting;
	void Update ()
	{
		UnityEngine.UI.Button btn = GetComponent<UnityEngine.UI.Button>();
		if(btn.image.overrideSprite.name == "icon_sns_02") {
			SingletonMonoBehaviour<GameController>.Instance.MenyuHideButtonTouch = true;
		}
	}
	
    public void button_check()
    {
		Debug.Log("Button_PostResult.onClick ()");
		
        // A Debug.Log below prints the character count, hashtag included.
        string postText = SingletonMonoBehaviour<ExecData>.Instance.GetSnsText((int)btnType) + " #sunamachi_harayama";
		Debug.Log(postText);
		Debug.Log(postText.Length + "文字");
		// A press during a post only plays the error sound.
		if (!isPosting)
		{
			isPosting = true;
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide, 1f);

			StartCoroutine(Post(postText));
			SingletonMonoBehaviour<GameController>.Instance.disableQuit = false;
		}
		else
		{
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Error, 1f);
		}

    }
	
	private IEnumerator Post(string post_text)
	{
		// Waiting for the end of the frame lets the screenshot include the rendered frame.
		yield return new WaitForEndOfFrame();
		
		Application.CaptureScreenshot("image.png");
		yield return new WaitForSeconds(1);//1秒だけ遅延して読み込ます
		
		// The screenshot is read from persistentDataPath under the same file name it was saved
		// with.
		SocialConnector.Share(post_text, "", Application.persistentDataPath + "/image.png");

		yield return new WaitForEndOfFrame();
		
	    // Cleared only after the share call and one more frame.
	    isPosting = false;
	}
}
