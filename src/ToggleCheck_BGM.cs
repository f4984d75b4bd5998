/*
 * Keeps a Toggle in step with the saved BGM setting. Start copies the saved state onto the Toggle,
 * and Change writes the Toggle's state back to the options without calling Save. actv stays false
 * from enable until the first Update, so Change plays no toggle sound in that window.
 */
using UnityEngine;
using UnityEngine.UI;

//==============================================================================
// <summary>
// BGMオンオフ用ボタンのスクリプト
// </summary>
//==============================================================================
public class ToggleCheck_BGM : MonoBehaviour {
	public bool on = true;

	bool actv = false;

	void Start()
	{
		on = SingletonMonoBehaviour<GameData>.Instance.save_data.Option.GetBgmState();
		Toggle btn = gameObject.GetComponent<Toggle>();
		// If Change is wired to the Toggle's value-changed event, this assignment can call it
		// while actv is still false, so it stays silent.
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
		SingletonMonoBehaviour<GameData>.Instance.save_data.Option.SetBgmState( on );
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
