/*
 * Keeps a Toggle in step with the saved push notification setting. Start copies the saved state
 * onto the Toggle, and Change writes the Toggle's state back to the options without calling Save.
 * The toggle sound plays only once Update has run since the last enable.
 */
using UnityEngine;
using UnityEngine.UI;

//==============================================================================
// <summary>
// プッシュ通知有無オンオフ用ボタンのスクリプト
// </summary>
//==============================================================================
public class ToggleCheck_PushNotification : MonoBehaviour {
	public bool on = true;

	bool actv = false;

	void Start()
	{
		on = SingletonMonoBehaviour<GameData>.Instance.save_data.Option.GetPushNotificationState();
		Toggle btn = gameObject.GetComponent<Toggle>();
		// If Change is wired to the Toggle's value-changed event, this assignment can call it
		// while actv is false, so the load makes no sound.
		btn.isOn = on;
	}

	void Update () {
		actv = true;
	}

	public void Change()
	{
		if( actv == true ){
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Toggle, 1.0f);
		}
		Toggle btn = gameObject.GetComponent<Toggle>();
		on = btn.isOn;
		SingletonMonoBehaviour<GameData>.Instance.save_data.Option.SetPushNotificationState( on );
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// サブダイアログ再表示
	/// </summary>
	void OnDisable()
	{
		// Clearing this silences Change until the first Update after the next enable.
		actv = false;
	}
}
