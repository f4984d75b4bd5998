// The host's part of the scenes: the objects the "Splash", "Title" and "GameMain" scenes and the Resources prefabs
// would hold in the editor, named as the scripts look them up, with each button, toggle and input field wired to
// the method the scripts expect. No art: sprites are the engine's blank placeholders, named as the scene would.
// World layout: 640x1136 screen, orthographic size 5.68 at the origin (1 unit = 100 px); the sand hole is at the
// centre, the play field (TouchBox) spans y -2.72..2.62, the menus sit above and below it.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds every scene and prefab in code; RegisterAll only hands the engine a builder for each
	/// scene name and prefab path, so it must run after Engine.Reset and before the first
	/// Engine.LoadScene, the order both Host.StartGame and Program.Main use.
	/// </summary>
	public static class Scenes
	{
		/// <summary>Registers the three scenes, every prefab path the scripts load, and the untyped asset folders.</summary>
		public static void RegisterAll()
		{
			// Each scene builder starts with Common, so every scene gets its own camera and screen
			// wipe; Splash is the name the host loads first.
			Engine.RegisterScene( "Splash", BuildSplash );
			Engine.RegisterScene( "Title", BuildTitle );
			Engine.RegisterScene( "GameMain", BuildGameMain );
			// Paths under these two prefixes are registered with AudioClip as their asset type.
			Engine.RegisterAssetType( "SE/", typeof( AudioClip ) );
			Engine.RegisterAssetType( "BGM/", typeof( AudioClip ) );
			// Script execution order: GameController starts and updates after the other scripts, so its Start finds their
			// sprites loaded and the ball placed, and its Update sees a tap a relic or the ball took.
			Engine.SetExecutionOrder( typeof( GameController ), 100 );
			// The project's layer collision matrix: a relic's finder circle meets only the sand hole (Default layer).
			int finder = LayerMask.NameToLayer( "ExcavationObj" );
			// The list includes ExcavationObj itself, so two finder circles also ignore each
			// other; SandHoll is left on the Default layer, which is not in the list.
			foreach( string other in new[] { "SandTouch", "GlassBall", "ExcavationObj", "ExcavationTouch" } )
				Physics2D.IgnoreLayerCollision( finder, LayerMask.NameToLayer( other ) );

			// Both relic prefabs are built by Relic; their child names match what ExcavationData
			// returns for collisions: the default pair for table rows and the bonus pair for the
			// scoop row.
			Engine.RegisterPrefab( "ExcavationPrefab", () => Relic( "ExcavationPrefab", "Relic/relic_00_000", "HollCollision", "ExcavationCollision" ) );
			Engine.RegisterPrefab( "BonusScoopPrefab", () => Relic( "BonusScoopPrefab", "Icon/item_icon_003", "BonusHollCollision", "BonusExcavationCollision" ) );
			Engine.RegisterPrefab( "IconRepel", IconRepel );
			Engine.RegisterPrefab( "Timegage_Drop", TimegageDrop );
			Engine.RegisterPrefab( "CollectionDataLIne", CollectionLine );
			// Sixteen one-shot effects, each registered under Effect/ plus its own name.
			string[] effects = { "Effect_tap_01", "Effect_tap_02", "Effect_tap_03", "effect_normal_dust_01", "effect_normal_dust_02",
				"effect_normal_dust_03", "effect_critical_dust_01", "effect_critical_dust_02", "effect_critical_dust_03",
				"effect_use_01", "effect_use_02", "effect_use_03", "effect_use_04", "effect_use_05",
				"effect_sandhole_01", "effect_glass_tap_01" };
			foreach( string e in effects )
			{
				string name = e;
				// Each lambda captures its own copy of the name; the five effect_use_ effects get
				// a clip length of 1.5 and the other eleven get 0.5.
				Engine.RegisterPrefab( "Effect/" + name, () => Effect( name, name.StartsWith( "effect_use" ) ? 1.5f : 0.5f ) );
			}
			// The two discovery effects loop in the game and are removed by their owners, so they carry no Effect_Once.
			Engine.RegisterPrefab( "Effect/effect_discover_01", () => { GameObject g = SpriteObj( null, "effect_discover_01", "Effect/effect_discover_01" ); g.AddComponent<ExcavationObjArrivalsEffect>(); return g; } );
			// Both discovery effects are root objects whose sprite path is Effect/ plus the name,
			// like the one-shot effects.
			Engine.RegisterPrefab( "Effect/effect_discover_02", () => { GameObject g = SpriteObj( null, "effect_discover_02", "Effect/effect_discover_02" ); g.AddComponent<ExacavationNewEffect>(); return g; } );
		}

		// ---- scenes ------------------------------------------------------------------------------------------------
		public static void BuildSplash()
		{
			Common();
			// The splash canvas holds its logo and loading panels as plain images, both active
			// from the start.
			GameObject canvas = Make( "SplashCanvas" );
			Img( canvas, "SplashPanel", "splash_logo_01" );
			Img( canvas, "LoadingPanel", "loading_01" );
			// Splash, Title and GameMain each build their own NetError.
			NetError();
			Make( "SplashControl" ).AddComponent<SplashControl>();
		}

		public static void BuildTitle()
		{
			Common();
			// The start button calls TitleButton.ButtonCheck; StartButtonImage is a separate root
			// image with the same sprite, not a child of the button.
			Btn<TitleButton>( null, "StartButton", b => b.ButtonCheck, "title_gamestart_01" );
			Img( null, "StartButtonImage", "title_gamestart_01" );
			// This name-change dialog sits at the scene root and is flagged as the title one; the
			// copy in GameMain lives under Dialogs and passes false.
			NameChange( null, true );
			NetError();
			Make( "TitleControl" ).AddComponent<TitleControl>();
		}

		public static void BuildGameMain()
		{
			Common();
			GameObject sand = Make( "Sand" );
			sand.AddComponent<MeshRenderer>();
			sand.AddComponent<SandController>();
			// The hole keeps the Default layer, so the finder circles, which ignore the four
			// layers listed in RegisterAll, can still meet it; it sits at the origin with radius
			// 0.5.
			GameObject hole = Make( "SandHoll" );
			hole.AddComponent<CircleCollider2D>().radius = 0.5f;
			hole.AddComponent<SandHoll>();
			// The tap point of each touch box (its position) is sand below the hole, clear of the ball and the relics.
			Box( "TouchBox", new Vector2( 6.4f, 5.34f ), 1.95f );
			Box( "TouchBox_Wide", new Vector2( 6.4f, 8.19f ), 2.005f );
			// The ball is created at the origin on its own layer, with a 0.4 collider inside the
			// hole's 0.5 one.
			GameObject ball = Make( "GlassBall" );
			ball.layer = LayerMask.NameToLayer( "GlassBall" );
			ball.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( "glassball_01" );
			ball.AddComponent<CircleCollider2D>().radius = 0.4f;
			ball.AddComponent<GlassBall>();

			// Top menu: name, credit, collection count, time gauge with its scale buttons.
			GameObject top = Make( "MenuTopCanvas" );
			// The top menu nests Open, Panel and Base; the name, credit, drop and gauge widgets
			// all hang off MenuTopBase.
			GameObject open = Make( "MenuTopOpen", top );
			GameObject panel = Make( "MenuTopPanel", open );
			GameObject bas = Make( "MenuTopBase", panel );
			Label( bas, "CityNameText" ).gameObject.AddComponent<NamePlate>();
			Label( bas, "CreditText" ).gameObject.AddComponent<CreditPlate>();
			// DropPlate is a button with no sprite of its own; its three drop images and the count
			// label are its children.
			GameObject drop = Btn<DropImageButton>( bas, "DropPlate", b => b.butttonClick ).gameObject;
			Img( drop, "DropImage", "main_drop_01" );
			Img( drop, "DropImage050", "main_drop_02" );
			Img( drop, "DropImage100", "main_drop_03" );
			Label( drop, "DropNumText" ).gameObject.AddComponent<DropNumPlate>();
			GameObject gauge = Img( bas, "TimeGageBaseImage", "timegage_base_01" ).gameObject;
			Make( "Timegage_Drops", gauge );
			// Each sprite name is the object name in lower case, e.g. Timegage_2hr loads
			// timegage_2hr.
			foreach( string g in new[] { "Timegage_10min", "Timegage_30min", "Timegage_2hr", "Timegage_8hr" } ) Img( gauge, g, g.ToLower() );
			Img( gauge, "TimegageGlassball_Image", "timegage_glassball_01" );
			// Plus and minus each get their own TimeSacaleChange instance, wired to a different
			// method.
			Btn<TimeSacaleChange>( gauge, "PlusButton", b => b.PlusButttonClick, "Icon/icon_plus_01" );
			Btn<TimeSacaleChange>( gauge, "MinusButton", b => b.MinusButttonClick, "Icon/icon_minus_01" );
			// PlusOneCollection and MenuTopClose start inactive, so Host.Find reports them as not
			// active until something activates them.
			Img( panel, "PlusOneCollection", "Icon/main_plus_amount_01", false ).gameObject.AddComponent<PlusOneCollection>();
			Make( "MenuTopClose", top, false );

			// Bottom menu: the four menu buttons, shop and SNS; the escape button stays when the menus hide.
			GameObject bottom = Make( "MenuBottomCanvas" );
			GameObject bpanel = Make( "MenuBottomPanel", bottom );
			// Check gives each menu button a ButtonCheck click; the menu script is added to the
			// same object afterwards.
			Check( bpanel, "MenuMainButton" ).gameObject.AddComponent<MenuBottomMain>();
			Check( bpanel, "MenuItemButton" ).gameObject.AddComponent<MenuBottomItem>();
			Check( bpanel, "MenuOtherButton" ).gameObject.AddComponent<MenuBottomOther>();
			Check( bpanel, "MenuRecommendButton" ).gameObject.AddComponent<MenuBottomRecommend>();
			Btn<ShoppingButton>( bpanel, "ShopButton", b => b.butttonClick, "Icon/icon_shop_01" );
			// btnType is set on the returned script after its click listener is bound; the SNS
			// button on the excavation note uses the other type.
			Btn<SnsButton>( bpanel, "SnsButton", b => b.button_check, "Icon/icon_sns_01" ).btnType = SnsButton.BTN_TYPE.SNSBUTTON_MAIN;
			Btn<EscapeButton>( bottom, "EscapeButton", b => b.butttonClick, "Icon/icon_escape_01" );
			GameObject bbase = Make( "MenuBottomBase", bottom );
			// ItemUsePanel is an image without a sprite that holds the TimeText label.
			Label( Img( bbase, "ItemUsePanel" ).gameObject, "TimeText" );

			NetError();
			Dialogs();
			// GameController is the last object built here; its execution order of 100 comes from
			// RegisterAll, not from its place in the tree.
			GameController gc = Make( "GameController" ).AddComponent<GameController>();
			// The same 30 is given to DialogController.OtherBGM_Percent.
			gc.OtherBGM_Percent = 30f;
			gc.LocalNotification_GlassBall = "ガラス玉が穴をふさいでいます";
			gc.LocalNotification_Normal = "拾い物が流れてきました";
			gc.LocalNotification_Rarity = "めずらしい拾い物が流れてきました";
		}

		static void Dialogs()
		{
			GameObject root = Make( "Dialogs" );
			DialogController dc = root.AddComponent<DialogController>();
			// Six entries, one for each direction between main, Other and Item, all with 0.25 for
			// both times.
			dc.FadeTimeList = new[] {
				new DialogController.FADETIME( "main", "Other", 0.25f, 0.25f ), new DialogController.FADETIME( "Other", "main", 0.25f, 0.25f ),
				new DialogController.FADETIME( "main", "Item", 0.25f, 0.25f ), new DialogController.FADETIME( "Item", "main", 0.25f, 0.25f ),
				new DialogController.FADETIME( "Other", "Item", 0.25f, 0.25f ), new DialogController.FADETIME( "Item", "Other", 0.25f, 0.25f ) };
			dc.OtherBGM_Percent = 30f;

			// "ExcavationDialog": the excavation note of one relic.
			GameObject exc = Make( "ExcavationDialog", root );
			exc.AddComponent<ExacationDialog>();
			GameObject note = Img( exc, "ExcavationNote", "excavation_note_01" ).gameObject;
			// Four rarity bases, ObjBase_Rare01..04, with sprites relic_notebase_01..04.
			for( int i = 1; i <= 4; i++ ) Img( note, "ObjBase_Rare0" + i, "relic_notebase_0" + i );
			Img( note, "ObjImage" );
			Img( note, "New", "Icon/icon_new_01" );
			foreach( string t in new[] { "KindNoText", "ObjName", "GatherNum", "ExcavationText" } ) Label( note, t );
			Btn<Dialog_Excavation_OKBtn>( note, "ExcavationOK_Btn", b => b.ButttonClick, "Icon/icon_okay_01" );
			Btn<SnsButton>( note, "ExcavationSnsButton", b => b.button_check, "Icon/icon_sns_01" ).btnType = SnsButton.BTN_TYPE.SNSBUTTON_EXCAVATION;

			// "Other": collection, law, review, tutorial, name change, credits; settings toggles and the scroll bar.
			GameObject other = Make( "Other", root );
			other.AddComponent<OtherDialog>();
			// Six plain ButtonCheck buttons placed directly under Other.
			foreach( string b in new[] { "OtherCollectionButton", "OtherLawButton", "OtherEvaluateButton", "OtherTutorialButton", "OtherNameChangeButton", "OtherCreditButton" } )
				Check( other, b );
			// Toggle adds the script before the Toggle component and binds the script's Change
			// method to value changes.
			Toggle<ToggleCheck_BGM>( other, "BGMToggle", t => t.Change );
			Toggle<ToggleCheck_SE>( other, "SEToggle", t => t.Change );
			Toggle<ToggleCheck_LocalNotification>( other, "LocalNotificationToggle", t => t.Change );
			Toggle<ToggleCheck_PushNotification>( other, "PushNotificationToggle", t => t.Change );
			GameObject bar = Make( "OtherScrollbar", other );
			// The Scrollbar is added first, then ScrollBarSE is added while the listener is built,
			// and its CheckSE receives each new value.
			bar.AddComponent<Scrollbar>().onValueChanged.AddListener( bar.AddComponent<ScrollBarSE>().CheckSE );

			// Evaluate, Lobi, SHOP and Preformance are bare named objects with no components.
			Make( "Evaluate", root );

			// "Tutorial": stays active, only its canvas is shown and hidden.
			GameObject tuto = Make( "Tutorial", root );
			tuto.AddComponent<TutorialDialog>();
			// The panel sits two levels down: Tutorial > TutorialCanvas > TutprialPanel.
			GameObject tpanel = Make( "TutprialPanel", Make( "TutorialCanvas", tuto ) );
			GameObject tbg = Img( tpanel, "TutorialBG", "tutorial_bg_01" ).gameObject;
			// D3 pads the index, giving Tuto000..Tuto008 with sprites tutorial_000..tutorial_008.
			for( int i = 0; i < 9; i++ ) Img( tbg, "Tuto" + i.ToString( "D3" ), "tutorial_" + i.ToString( "D3" ) );
			Check( tpanel, "TutorialButton" );

			GameObject credit = Make( "Credit", root );
			credit.AddComponent<CreditDialog>();
			Check( credit, "CreditButton" );

			Make( "Lobi", root );
			NameChange( root, false );

			GameObject coll = Make( "Collection", root );
			coll.AddComponent<CollectionDialog>();
			Label( coll, "CollectionNumText" ).gameObject.AddComponent<CollectionNumPlate>();
			Make( "CollectionContent", Make( "CollectionScroll", coll ) );

			Item( root );
			Make( "SHOP", root );
			Make( "Preformance", root );

			GameObject low = Make( "Low", root );
			low.AddComponent<LowDialog>();
			Check( low, "LowButton" );
			// The url field of the OpenURL script is set after the button has been built.
			Btn<OpenURL>( low, "LowURLButton", b => b.onOpenURL ).url = "https://www.sandgame.example/law.html";

			GameObject reward = Make( "Reward", root );
			reward.AddComponent<RewardDialog>();
			Check( reward, "RewardOKButton" );
		}

		static void Item( GameObject root )
		{
			GameObject item = Make( "Item", root );
			item.AddComponent<ItemDialog>();
			GameObject bg = Img( Make( "ItemPanel", Make( "ItemCanvas", item ) ), "ItemBG", "item_bg_01" ).gameObject;
			Label( bg, "ItemVreditText" );
			// For each of Silver, Gold and God this builds name and exp labels, a buy button
			// tagged ItemBuyButton, and a label inside that button, e.g. GoldScoopButtonText.
			foreach( string kind in new[] { "Silver", "Gold", "God" } )
			{
				Label( bg, kind + "ScoopName" );
				Label( bg, kind + "ScoopExp" );
				BuyScoopButton b = Btn<BuyScoopButton>( bg, kind + "ScoopButton", s => s.ButttonClick, "Icon/item_use_credit_01" );
				b.gameObject.tag = "ItemBuyButton";
				Label( b.gameObject, kind + "ScoopButtonText" );
			}
			// The confirm panel nests ConfPanel > ConfBG under ItemBG; its OK button carries its
			// own text label and Cancel has none.
			GameObject conf = Make( "ConfBG", Make( "ConfPanel", bg ) );
			conf.AddComponent<ItemDialogConfBG>();
			Label( conf, "ConfName" );
			Label( conf, "ConfExp" );
			Img( Img( conf, "ConfItemImageBG" ).gameObject, "ConfItemImage" );
			Label( Check( conf, "ConfButtonOK" ).gameObject, "ConfButtonOKText" );
			Check( conf, "ConfButtonCancel" );
		}

		/// <summary>Camera and screen wipe, in every scene.</summary>
		static void Common()
		{
			// The camera is tagged MainCamera, orthographic, and placed at z -10, so the objects
			// at z 0 lie ahead of it.
			GameObject cam = Make( "Main Camera" );
			cam.tag = "MainCamera";
			cam.transform.localPosition = new Vector3( 0, 0, -10 );
			cam.AddComponent<Camera>().orthographic = true;
			cam.AddComponent<Camera_SpritePixelPerfect>();
			Make( "ScreenWipe" ).AddComponent<ScreenWipe>();
		}

		static void NetError()
		{
			GameObject ne = Make( "NetError" );
			ne.AddComponent<NetError>();
			// The NetError object stays active but its Canvas starts inactive, so the host cannot
			// click NetErrorButton until the canvas is activated.
			GameObject canvas = Make( "Canvas", ne, false );
			Check( canvas, "NetErrorButton" );
		}

		static void NameChange( GameObject parent, bool title )
		{
			GameObject nc = Make( "NameChange", parent );
			nc.AddComponent<NameChangeDialog>().TitleNameChange = title;
			GameObject canvas = Make( "NameChangeCanvas", nc );
			// The field gets NameChangeInput, an Image and an InputField, with onEndEdit bound to
			// NameChangeInput.EndEdit; the host's type command sets the text and then invokes
			// onEndEdit, which reaches EndEdit.
			GameObject field = Make( "NameChangeInputField", canvas );
			NameChangeInput input = field.AddComponent<NameChangeInput>();
			field.AddComponent<Image>();
			field.AddComponent<InputField>().onEndEdit.AddListener( input.EndEdit );
			Btn<NameChangeOKButton>( canvas, "NameChangeOKButton", b => b.buttonCheck, "Icon/icon_okay_01" );
		}

		static void Box( string name, Vector2 size, float offsetY )
		{
			GameObject box = Make( name );
			// Touch boxes go on the SandTouch layer, which the finder circles ignore.
			box.layer = LayerMask.NameToLayer( "SandTouch" );
			box.transform.localPosition = new Vector3( 0, -2f, 0 );
			BoxCollider2D c = box.AddComponent<BoxCollider2D>();
			c.size = size;
			c.offset = new Vector2( 0, offsetY );
		}

		// ---- prefabs -----------------------------------------------------------------------------------------------
		/// <summary>A relic or the bonus scoop: the sprite, "BuriedImage", the finder circle (layer ExcavationObj) and the
		/// tap circle (layer ExcavationTouch), both tagged ExacationCollision.</summary>
		static GameObject Relic( string name, string sprite, string finder, string touch )
		{
			// The root is tagged ExcavationItem; its children are BuriedImage (a sprite renderer
			// with no sprite), then the finder circle, then the tap circle, each with radius 0.5.
			GameObject go = SpriteObj( null, name, sprite );
			go.tag = "ExcavationItem";
			go.AddComponent<ExcavationObj>();
			SpriteObj( go, "BuriedImage", null );
			GameObject f = Make( finder, go );
			f.tag = "ExacationCollision";
			f.layer = LayerMask.NameToLayer( "ExcavationObj" );
			f.AddComponent<ExcavationObjHollCollision>();
			CircleCollider2D fc = f.AddComponent<CircleCollider2D>();
			fc.radius = 0.5f;
			// Only the finder circle is a trigger; the tap circle stays solid.
			fc.isTrigger = true;
			GameObject t = Make( touch, go );
			t.tag = "ExacationCollision";
			t.layer = LayerMask.NameToLayer( "ExcavationTouch" );
			t.AddComponent<CircleCollider2D>().radius = 0.5f;
			return go;
		}

		static GameObject IconRepel()
		{
			GameObject go = SpriteObj( null, "IconRepel", "Icon/icon_repel_01" );
			// A local y of 1 is also the world y while the object stays at the root.
			go.transform.localPosition = new Vector3( 0, 1f, 0 );
			go.AddComponent<RepelAlert>();
			return go;
		}

		static GameObject TimegageDrop()
		{
			// Built with new GameObject rather than Make, adding a RectTransform before the Image
			// and the Timegage_Drop script.
			GameObject go = new GameObject( "Timegage_Drop" );
			go.AddComponent<RectTransform>();
			go.AddComponent<Image>();
			go.AddComponent<Timegage_Drop>();
			return go;
		}

		static GameObject CollectionLine()
		{
			GameObject line = Make( "CollectionDataLIne" );
			// All three sides name their button CollectionButton, so host commands need
			// CollectionButton#2 to reach the second one in tree order, and higher numbers for
			// buttons on later lines.
			foreach( string side in new[] { "Left", "Center", "Right" } )
			{
				GameObject b = Img( line, side + "ImageBase", "RellicCollection/relic_iconbase_01" ).gameObject;
				Img( b, side + "Image" );
				Btn<CollectionIconButton>( b, "CollectionButton", c => c.butttonClick );
			}
			return line;
		}

		static GameObject Effect( string name, float length )
		{
			GameObject go = SpriteObj( null, name, "Effect/" + name );
			go.AddComponent<Effect_Once>();
			go.AddComponent<Animator>().clipLength = length;
			return go;
		}

		// ---- helpers -----------------------------------------------------------------------------------------------
		public static GameObject Make( string name, GameObject parent = null, bool active = true )
		{
			GameObject go = new GameObject( name );
			// SetParent with false keeps the new object's local position, rotation and scale as
			// they are, rather than preserving its world values.
			if( parent != null ) go.transform.SetParent( parent.transform, false );
			// Deactivation happens after parenting; a null parent leaves the object at the scene
			// root.
			if( !active ) go.SetActive( false );
			return go;
		}
		static Text Label( GameObject parent, string name, string text = "" )
		{
			Text t = Make( name, parent ).AddComponent<Text>();
			t.text = text;
			return t;
		}
		static Image Img( GameObject parent, string name, string sprite = null, bool active = true )
		{
			Image i = Make( name, parent, active ).AddComponent<Image>();
			// A null sprite name skips the load and leaves the Image without a sprite.
			if( sprite != null ) i.sprite = Resources.Load<Sprite>( sprite );
			return i;
		}
		static GameObject SpriteObj( GameObject parent, string name, string sprite )
		{
			GameObject go = Make( name, parent );
			SpriteRenderer r = go.AddComponent<SpriteRenderer>();
			if( sprite != null ) r.sprite = Resources.Load<Sprite>( sprite );
			return go;
		}
		/// <summary>A button (Image + Button) whose click calls the method that <paramref name="click"/> picks on its script.</summary>
		static T Btn<T>( GameObject parent, string name, Func<T, UnityAction> click, string sprite = null ) where T : MonoBehaviour
		{
			// Img makes the object, then the Button and the script are added, and click(script)
			// picks the method on that same instance; the script is returned so callers can set
			// fields such as btnType or url.
			GameObject go = Img( parent, name, sprite ).gameObject;
			Button b = go.AddComponent<Button>();
			T script = go.AddComponent<T>();
			b.onClick.AddListener( click( script ) );
			return script;
		}
		/// <summary>
		/// Builds a button with no sprite whose click calls ButtonCheck.butttonClick.
		/// </summary>
		static ButtonCheck Check( GameObject parent, string name ) { return Btn<ButtonCheck>( parent, name, b => b.butttonClick ); }
		static T Toggle<T>( GameObject parent, string name, Func<T, UnityAction> change ) where T : MonoBehaviour
		{
			GameObject go = Make( name, parent );
			T script = go.AddComponent<T>();
			go.AddComponent<Toggle>().onValueChanged.AddListener( change( script ) );
			return script;
		}
	}
}
