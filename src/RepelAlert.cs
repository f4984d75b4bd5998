/*
 * Blinks the repel icon forever by swapping two sprites on the SpriteRenderer every half second.
 */
using UnityEngine;

public class RepelAlert : MonoBehaviour {
    private const float BlinkTime = 0.5f;       // 点滅間隔（秒）
    private Sprite ptn0, ptn1;
    private float Blink;
	private int Pattern;


    // Use this for initialization
    void Start () {
        ptn0 = Resources.Load<Sprite>("Icon/icon_repel_01");
        ptn1 = Resources.Load<Sprite>("Icon/icon_repel_02");
    }
	
	// Update is called once per frame
	void Update () {
        // 点滅
        Blink += 1.0f * Time.deltaTime;
        if (Blink > BlinkTime) {
            // Subtracting keeps any leftover time, so the swaps average 0.5 seconds apart. For
            // example, a Blink of 0.52 becomes 0.02, not 0.
            Blink -= BlinkTime;
            
            // Pattern alternates between 0 and 1.
            Pattern ^= 1;
            SpriteRenderer s = GetComponent<SpriteRenderer>();
            if (Pattern == 0) {
                s.sprite = ptn0;
            } else {
                s.sprite = ptn1;
            }
        }
    }
}
