/*
 * Blinks a +1 icon by swapping two sprites every half second, then hides the object after ten
 * swaps. The blink is held while an excavation or tutorial object exists. OnDisable clears the
 * counters, so the next activation starts a fresh run.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlusOneCollection : MonoBehaviour
{
	private const float BlinkTime = 0.5f;       // 点滅間隔（秒）
	private Sprite ptn0, ptn1;
	private float Blink;
	private int Pattern;
	private int total;

	// Use this for initialization
	void Start ()
	{
		ptn0 = Resources.Load<Sprite>("Icon/main_plus_amount_01");
		ptn1 = Resources.Load<Sprite>("Icon/main_plus_amount_02");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// 発掘で隠れる
		GameObject Excavation = GameObject.Find("ExcavationDialog");
		if (Excavation) {
			return;
		}

		// チュートリアルでかくれる
		GameObject Tutorial = GameObject.Find("TutorialCanvas");
		if (Tutorial) {
			return;
		}

		// 点滅
		Blink += 1.0f * Time.deltaTime;
		if (Blink > BlinkTime) {
			Blink -= BlinkTime;
			// The 11th interval disables the object, so the icon shows for about 5.5 seconds of
			// unpaused time.
			total++;
			if(total > 10) {
				gameObject.SetActive(false);
				return;
			}

			// Pattern alternates between 0 and 1.
			Pattern ^= 1;
			var im = GetComponent<Image>();
			if (Pattern == 0) {
				im.sprite = ptn0;
			} else {
				im.sprite = ptn1;
			}
		}
	}

	void OnDisable()
	{
		// Runs when the object is disabled, including by the total check above.
		Blink = 0f;
		Pattern = 0;
		total = 0;
	}
}
