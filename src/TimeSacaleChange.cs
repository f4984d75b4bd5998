/*
 * Drives the plus and minus buttons that step GameController's time gauge scale. Each button uses
 * three icons: index 0 for normal and highlighted, 1 for pressed, and 2 for the limit, which is
 * shown in every state. A click moves the TIMEGAGEKIND one step, clamped between TG_10MIN and
 * TG_8HR, and plays the Decide sound only if the kind changed. It then updates the sprites on both
 * buttons and writes the new kind back to GameController. plObj and miObj are found by name in
 * Start, which must run before any click.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeSacaleChange : MonoBehaviour {

	private GameObject plObj;
	private GameObject miObj;

	private string[] plusBtnGrp  = new string[]{"icon_plus_01","icon_plus_02","icon_plus_03"};
	private string[] minusBtnGrp = new string[]{"icon_minus_01","icon_minus_02","icon_minus_03"};
	private Sprite[] sp_pl = new Sprite[3];
	private Sprite[] sp_mi = new Sprite[3];

	// Use this for initialization
	void Start () {

		sp_pl[0] = Resources.Load<Sprite>( "Icon/" +plusBtnGrp[0]);
		sp_pl[1] = Resources.Load<Sprite>( "Icon/" +plusBtnGrp[1]);
		sp_pl[2] = Resources.Load<Sprite>( "Icon/" +plusBtnGrp[2]);
		sp_mi[0] = Resources.Load<Sprite>( "Icon/" +minusBtnGrp[0]);
		sp_mi[1] = Resources.Load<Sprite>( "Icon/" +minusBtnGrp[1]);
		sp_mi[2] = Resources.Load<Sprite>( "Icon/" +minusBtnGrp[2]);

		plObj = GameObject.Find("PlusButton");
		miObj = GameObject.Find("MinusButton");
	}
	
	// Update is called once per frame
	void Update () {

		// The _02 icons are the pressed sprites, so while sprite swap shows one of them on this
		// button, GameController.MenyuHideButtonTouch is set to true every frame; nothing here
		// sets it back.
		Button btn = GetComponent<Button>();

		if(btn.image.overrideSprite.name=="icon_plus_02" ||  btn.image.overrideSprite.name=="icon_minus_02")
		{
			GameController gamectrl = SingletonMonoBehaviour<GameController>.Instance;
			gamectrl.MenyuHideButtonTouch = true;
		}
	}

	public void PlusButttonClick()
	{
		GameController gamectrl = SingletonMonoBehaviour<GameController>.Instance;

		GameController.TIMEGAGEKIND kind = gamectrl.GetTimeGageScale();
		GameController.TIMEGAGEKIND pre_kind = kind;
		// Plus lowers the enum value, with TG_10MIN as the bottom bound. Example: from the value
		// just above TG_10MIN, kind becomes TG_10MIN, Decide plays, this button switches to its
		// limit icon and the minus button is restored.
		--kind;

		if(kind < GameController.TIMEGAGEKIND.TG_10MIN)
		{
			kind = GameController.TIMEGAGEKIND.TG_10MIN;
		}

		if( pre_kind != kind )
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot( SoundManager.SE.Decide, 1f );
		}

		// The plus limit sprites go onto this component's own button, so PlusButttonClick expects
		// to sit on the plus button.
		if(kind == GameController.TIMEGAGEKIND.TG_10MIN)
		{
			Button thisBtn = GetComponent<Button>();

			var myButtonSprites = new SpriteState ();
			var myImage = GetComponent<Image>();

			myButtonSprites.highlightedSprite = sp_pl[2];
			myButtonSprites.pressedSprite     = sp_pl[2];
			myButtonSprites.disabledSprite    = sp_pl[2];

			thisBtn.spriteState = myButtonSprites;
			myImage.sprite = sp_pl[2];

		}

		// Any kind other than TG_8HR restores the minus button's normal look, including a click at
		// the bottom bound where the kind did not change.
		if(kind != GameController.TIMEGAGEKIND.TG_8HR)
		{
			Button miBtn = miObj.GetComponent<Button>();

			var myButtonSprites2 = new SpriteState ();
			var myImage2 = miObj.GetComponent<Image>();

			myButtonSprites2.highlightedSprite = sp_mi[0];
			myButtonSprites2.pressedSprite     = sp_mi[1];
			myButtonSprites2.disabledSprite    = null;

			miBtn.spriteState = myButtonSprites2;
			myImage2.sprite = sp_mi[0];
		}

		gamectrl.SetTimeGageScale(kind);

	}
	public void MinusButttonClick()
	{
		GameController gamectrl = SingletonMonoBehaviour<GameController>.Instance;

		GameController.TIMEGAGEKIND kind = gamectrl.GetTimeGageScale();
		GameController.TIMEGAGEKIND pre_kind = kind;
		// Minus raises the enum value, mirroring PlusButttonClick: this button gets sp_mi[2] at
		// TG_8HR, and plObj is restored whenever the kind is not TG_10MIN.
		++kind;
		if(kind > GameController.TIMEGAGEKIND.TG_8HR)
		{
			kind = GameController.TIMEGAGEKIND.TG_8HR;
		}

		if( pre_kind != kind )
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot( SoundManager.SE.Decide, 1f );
		}

		if(kind == GameController.TIMEGAGEKIND.TG_8HR)
		{
			Button thisBtn = GetComponent<Button>();

			var myButtonSprites = new SpriteState ();
			var myImage = GetComponent<Image>();

			myButtonSprites.highlightedSprite = sp_mi[2];
			myButtonSprites.pressedSprite     = sp_mi[2];
			myButtonSprites.disabledSprite    = sp_mi[2];

			thisBtn.spriteState = myButtonSprites;
			myImage.sprite = sp_mi[2];
		}
		
		if(kind != GameController.TIMEGAGEKIND.TG_10MIN)
		{
			Button plBtn = plObj.GetComponent<Button>();

			var myButtonSprites2 = new SpriteState ();
			var myImage2 = plObj.GetComponent<Image>();

			myButtonSprites2.highlightedSprite = sp_pl[0];
			myButtonSprites2.pressedSprite     = sp_pl[1];
			myButtonSprites2.disabledSprite    = null;

			plBtn.spriteState = myButtonSprites2;
			myImage2.sprite = sp_pl[0];
		}

		gamectrl.SetTimeGageScale(kind);

	}

	public void SetTimeGageState(GameController.TIMEGAGEKIND stat)
	{
		// Sets sprites from a given kind without changing GameController. At either bound only
		// this button gets the matching limit icon; otherwise plObj gets the normal plus icons and
		// this button gets the normal minus icons.
		if(stat == GameController.TIMEGAGEKIND.TG_10MIN)
		{
			Button thisBtn = GetComponent<Button>();

			var myButtonSprites = new SpriteState ();
			var myImage = GetComponent<Image>();

			myButtonSprites.highlightedSprite = sp_pl[2];
			myButtonSprites.pressedSprite     = sp_pl[2];
			myButtonSprites.disabledSprite    = sp_pl[2];

			thisBtn.spriteState = myButtonSprites;
			myImage.sprite = sp_pl[2];
		}
		else if(stat == GameController.TIMEGAGEKIND.TG_8HR)
		{
			Button thisBtn = GetComponent<Button>();

			var myButtonSprites = new SpriteState ();
			var myImage = GetComponent<Image>();

			myButtonSprites.highlightedSprite = sp_mi[2];
			myButtonSprites.pressedSprite     = sp_mi[2];
			myButtonSprites.disabledSprite    = sp_mi[2];

			thisBtn.spriteState = myButtonSprites;
			myImage.sprite = sp_mi[2];
		}
		else
		{
			Button plBtn = plObj.GetComponent<Button>();

			var myButtonSprites2 = new SpriteState ();
			var myImage2 = plObj.GetComponent<Image>();

			myButtonSprites2.highlightedSprite = sp_pl[0];
			myButtonSprites2.pressedSprite     = sp_pl[1];
			myButtonSprites2.disabledSprite    = null;

			plBtn.spriteState = myButtonSprites2;
			myImage2.sprite = sp_pl[0];

			Button thisBtn = GetComponent<Button>();

			var myButtonSprites = new SpriteState ();
			var myImage = GetComponent<Image>();

			myButtonSprites.highlightedSprite = sp_mi[0];
			myButtonSprites.pressedSprite     = sp_mi[1];
			myButtonSprites.disabledSprite    = null;

			thisBtn.spriteState = myButtonSprites;
			myImage.sprite = sp_mi[0];
		}
	}
}
