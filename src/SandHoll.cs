/*
 * Spawns the sand-hole effect at random intervals. While the glass ball sits in the hole, it
 * spawns nothing and checks again a second later.
 */
using UnityEngine;
using System;

public class SandHoll : MonoBehaviour {
    private GameObject effect_holl;
    private float effTime;
    /// <summary>
    /// Intervals are 1 to 2.5 seconds, 1.75 on average.
    /// </summary>
    private static float EffectTime_Min = 1.0f;     // 約2秒ごとにエフェクトを出す
    private static float EffectTime_Max = 2.5f;
    
    // Use this for initialization
    void Start () {
        effect_holl = (GameObject)Resources.Load("Effect/effect_sandhole_01");
        // The first spawn is also delayed by a random interval.
        effTime = UnityEngine.Random.Range(EffectTime_Min, EffectTime_Max);
    }
    
    // Update is called once per frame
    void Update () {
        effTime -= 1.0f * Time.deltaTime;
        if (effTime <= 0.0f) {
            // 砂の穴うごかさん
            if (!SingletonMonoBehaviour<GlassBall>.Instance.choke) {
                // The effect is placed at the world origin, not at this object's position.
                GameObject Hole = Instantiate(effect_holl, new Vector3(0f,0f,0f), Quaternion.identity) as GameObject;
                if (Hole) {
                    // 特殊動作をさせない
                    Effect_Once eo = Hole.GetComponent<Effect_Once>();
                    if (eo) {
                        // Both Effect_Once options are turned off.
                        eo.HollDir = false;
                        eo.RndScale = false;
                    }
                }
                effTime = UnityEngine.Random.Range(EffectTime_Min, EffectTime_Max);
            } else {
                // 再開までちょっと時間をあける
                effTime = 1f;
            }
        }
    }
}
