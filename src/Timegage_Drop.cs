/*
 * Places a drop icon on the time gauge and slides it from the right end toward the left as time
 * runs out. Start picks the sprite by Rarity, puts the icon at the start position and reparents it
 * under the Timegage_Drops object, which it finds through the top menu's nested children.
 * setMovePar then recomputes its x position from the remaining time.
 */
using UnityEngine;

public class Timegage_Drop : MonoBehaviour {

	public float ArrivalTimeTotal     = 0.0f;
	public float ArrivalTimeProgress  = 0.0f;
	public int Rarity;

	GameObject timegagedrops;

	void Start () {

		UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image>();
		// Rarity is padded to two digits; for example, 3 loads timegage_drop_03.
		Sprite sp = Resources.Load<Sprite>("TimaGageDrop/timegage_drop_" + Rarity.ToString("D2"));
		image.sprite = sp;

		transform.localPosition = new Vector3(StartUIPosX, StartUIPosY, 0);

		GameObject topmenuobj = GameObject.Find("MenuTopCanvas");
		if(topmenuobj)
		{
			GameObject homemenu = topmenuobj.transform.FindChild("MenuTopOpen").gameObject;
			if(homemenu)
			{
				GameObject menutoppanel = homemenu.transform.FindChild("MenuTopPanel").gameObject;
				if(menutoppanel)
				{
					GameObject menutopbase = menutoppanel.transform.FindChild("MenuTopBase").gameObject;
					if(menutopbase)
					{
						GameObject timegagebaseimagepanel = menutopbase.transform.FindChild("TimeGageBaseImage").gameObject;
						if(timegagebaseimagepanel)
						{
							timegagedrops = timegagebaseimagepanel.transform.FindChild("Timegage_Drops").gameObject;
						}
					}

				}
			}
		}

		if(timegagedrops != null)
		{
			transform.SetParent(timegagedrops.transform);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	static float StartUIPosX = 154.0f;
	static float StartUIPosY = 42.0f;
	static float ArrivalUIPosX = -153.0f;

	public void setMovePar(float total,float progress)
	{
		GameController gamectrl = SingletonMonoBehaviour<GameController>.Instance;
		float full = gamectrl.GetTimeGageMaxSecond();
		float left = total-progress;
		// Example: total 900, progress 300 and a gauge maximum of 1200 give 600/1200 = 0.5, so x =
		// 307 * 0.5 - 153 = 0.5. Time left above the maximum clamps x to 154, and no time left
		// clamps it to -153.
		float parcent = left / full;
		float move = ((StartUIPosX - ArrivalUIPosX) * parcent) + ArrivalUIPosX;
		if(move > StartUIPosX)
		{
			move = StartUIPosX;
		}
		if(move < ArrivalUIPosX)
		{
			move = ArrivalUIPosX;
		}

		RectTransform rectTransform = this.gameObject.GetComponent(typeof(RectTransform)) as RectTransform;
		rectTransform.sizeDelta = new Vector2(-265, -22);
		transform.localPosition = new Vector3(move, StartUIPosY,0);
		transform.localScale = new Vector3(1.6f,1.6f,1f);
	}
}
