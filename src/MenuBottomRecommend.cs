/*
 * On a press outside a wipe, plays the Decide sound, sets the ad flag and opens the ad view.
 */
using UnityEngine;

public class MenuBottomRecommend : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		ButtonCheck bc = GetComponent<ButtonCheck>();
        if(bc == null){
            return;
        }

        GameController gc = SingletonMonoBehaviour<GameController>.Instance;
        if(gc == null){
            return;
        }

        // 場面切り替え中
        if (gc.mainWipe() == true) {
            return;
        }
        
		if (bc.push)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide, 1f);
			// While AllAd is set, GlassBall and SandController skip their updates.
			gc.AllAd = true;
			bc.ResetButton();

			SingletonMonoBehaviour<CMController>.Instance.OpenAdView();
		}
	}
}
