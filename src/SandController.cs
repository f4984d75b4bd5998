/*
 * Scrolls the main texture of every material on this renderer vertically at GetSandSpeed, stopping
 * while ads show or the game is paused.
 */
using UnityEngine;

public class SandController : MonoBehaviour {
	float vofs;
    
	// Use this for initialization
	void Start () {
		vofs=0;
    }

	// Update is called once per frame
	void Update () {
		GameController gc = SingletonMonoBehaviour<GameController>.Instance;
        
        // 広告表示中はGameController側でポーズしているが
        // 他のポーズ状態もあるのでゲーム回す前にここでも抜けるようにしておく
        if (gc.AllAd) {
            return;
        }
        if (gc.GetGamePause()) {
            return;
        }
        
		float sptime = gc.GetSandSpeed();
		for (int j = 0; j < gameObject.GetComponent<Renderer>().materials.Length; j++)  {
			Material mat = gameObject.GetComponent<Renderer>().materials[j];
			// vofs is shared and advanced inside the loop, so with n materials it steps n times
			// per frame and each material gets a slightly different offset. A speed of 8 gives
			// 0.001 per step, counted per frame rather than per second.
			vofs += 0.000125f * sptime;
			// Keeps the offset in the 0 to 1 range.
			if(vofs>1)vofs--;
			mat.SetTextureOffset ("_MainTex", new Vector2(0,vofs));
		}
    }
    
}
