using UnityEngine;
using UnityEngine.UI;

//==============================================================================
// <summary>
// ローカル通知有無オンオフ用ボタンのスクリプト
// </summary>
//==============================================================================
public class ToggleCheck_LocalNotification : MonoBehaviour {
	public bool on = true;

	bool actv = false;

	/// <summary>
	/// Loads the saved local notification choice. Any call this makes to Change before Update plays
	/// no sound, because actv is still false.
	/// </summary>
	void Start()
	{
		on = SingletonMonoBehaviour<GameData>.Instance.save_data.Option.GetLocalNotificationState();
		Toggle btn = gameObject.GetComponent<Toggle>();
		btn.isOn = on;
	}

	void Update () {
		// From the first frame on, any Change counts as the player's own and plays the toggle
		// sound.
		actv = true;
	}

	public void Change()
	{
		if( actv == true ){
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Toggle, 1.0f);
		}
		Toggle btn = gameObject.GetComponent<Toggle>();
		on = btn.isOn;
		// Only the option field is updated here; nothing here saves it to storage.
		SingletonMonoBehaviour<GameData>.Instance.save_data.Option.SetLocalNotificationState( on );
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// サブダイアログ再表示
	/// </summary>
	void OnDisable()
	{
		// Cleared so a Toggle change while the dialog is coming back, before the next Update,
		// stays silent.
		actv = false;
	}
}
