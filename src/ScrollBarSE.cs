/*
 * Plays the scrollbar slide sound when CheckSE sees the value move. It ignores moves under 0.0005
 * and plays at most once per 0.22 seconds, timed by Update.
 */
using UnityEngine;
using System;

public class ScrollBarSE : MonoBehaviour {
	float old_value;//前回の値
	/// <summary>
	/// Starts at 0.22, so no sound plays in the first 0.22 seconds.
	/// </summary>
	float blank = 0.22f;
	
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		blank -= 1.0f * Time.deltaTime;
		if (blank < 0f) {
			blank = 0f;
		}
	}

	public void CheckSE () {
		UnityEngine.UI.Scrollbar sb = GetComponent<UnityEngine.UI.Scrollbar>();
		float now_value=System.Math.Abs(sb.value);

		float cha=System.Math.Abs(now_value - old_value);
		// Stored before the checks, so every call compares against the latest value, even an
		// ignored one.
		old_value = now_value;
		if (cha < 0.0005f) {
			return;
		}
				
		if(blank<=0) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.ScrollBarSlide, 1f);			
			// Restarts the quiet period after each sound.
			blank= 0.22f;						
        }
	}
}
