/*
 * Keeps a Toggle in step with the saved sound effect setting. Start copies the saved state onto
 * the Toggle, and Change writes the Toggle's state back to the options without calling Save. actv
 * blocks the toggle sound until Update has run since the last enable.
 */
using UnityEngine;
using UnityEngine.UI;

//==============================================================================
// <summary>
// SEオンオフ用ボタンのスクリプト
// </summary>
//==============================================================================
public class ToggleCheck_SE : MonoBehaviour {
	public bool on = true;

	bool actv = false;

	void Start()
	{
		on = SingletonMonoBehaviour<GameData>.Instance.save_data.Option.GetSeState();
		Toggle btn = gameObject.GetComponent<Toggle>();
		// If Change is wired to the Toggle's value-changed event, this assignment can call it
		// while actv is false, so it stays silent.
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
		SingletonMonoBehaviour<GameData>.Instance.save_data.Option.SetSeState( on );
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
