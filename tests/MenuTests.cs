/*
 * Exercises the main scene's menus with scripted clicks, waits and pauses, reading the sound, ads,
 * store and share lines each Run call returns along with the texts and objects left on screen.
 * Credit is checked both on the credit plate and in the cloud ledger under HistoryData, which the
 * helpers below seed and read directly. Dialog tests follow DialogController's state as the bottom
 * menu and the Other list switch pages. Item tests trace each scoop's price and timer. Every test
 * ends by asserting that the engine logged no errors.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : World
{
	/// <summary>One ledger entry as GameData writes it to the cloud store.</summary>
	static string Entry( int daysAgo, int credit ) { return DateTime.Now.AddDays( -daysAgo ).ToBinary() + "@" + credit + ","; }
	/// <summary>
	/// Returns the raw ledger string as stored, so tests can compare the exact entries GameData has
	/// kept or rewritten.
	/// </summary>
	static string Ledger() { return One<AcccessAppCCloud>().Load( "HistoryData" ); }
	static DialogController.DIALOGSTATE State { get { return One<DialogController>().State; } }

	/// <summary>The store while the purchase view is open: the player buys 25 credits.</summary>
	class Store : MonoBehaviour
	{
		/// <summary>
		/// Unity calls OnApplicationPause on every active component, so the pause raised by opening
		/// the purchase view sets the store count to 25 in time for the credit sync Job10 checks on
		/// return; unpausing does nothing.
		/// </summary>
		void OnApplicationPause( bool paused ) { if( paused ) new AppCCloud().Purchase.SetItemCount( "BLUESTONE_CATEGORY", 25 ); }
	}

	[Fact]
	public void Job08_ItemDialogBuysAndUsesGodSilverAndGoldScoops()
	{
		MainReady();
		// The seeded 100 is spent down across the three scoops: 120 after the tutorial, 20 after
		// the God scoop's 100, 17 after the Silver's 3 and 11 after the Gold's 6.
		One<GameData>().AddCredit( 100 );
		Run( "click MenuItemButton", "wait 1", "click TutorialButton", "click TutorialButton" );
		Assert.Equal( "120", Txt( "ItemVreditText" ) );		// the first visit's tutorial gives 20
		Run( "click GodScoopButton" );
		Assert.Equal( "神のスコップ", Txt( "ConfName" ) );
		// The confirmation shows the price on its OK button, so the text must equal the God
		// scoop's cost.
		Assert.Equal( "100", Txt( "ConfButtonOKText" ) );
		string o = Run( "click ConfButtonOK", "wait 2" );
		Assert.Contains( "[sound] se SE10", o );
		Assert.Contains( "[sound] se SE12", o );				// the drifting relic arrives at once
		Assert.DoesNotContain( "YOUR_FULLSCREEN_SPOT_ID", o );	// no full-screen ad over the item effect
		Assert.True( Shown( "effect_discover_01(Clone)" ) );
		Assert.False( Shown( "Item" ) );
		Assert.Equal( "20", Txt( "CreditText" ) );

		Run( "click MenuItemButton", "wait 1", "click SilverScoopButton", "click ConfButtonOK", "wait 1" );
		Assert.False( Shown( "Item" ) );
		Assert.Equal( "17", Txt( "CreditText" ) );
		// Silver runs a two-minute timer, shown with the minutes padded to two characters.
		Assert.Equal( " 2:00", Txt( "TimeText" ) );
		Assert.Contains( "[sound] se SE11", Run( "click MenuItemButton" ) );	// no second item while one runs
		Assert.False( Shown( "Item" ) );
		Run( "wait 122" );										// 2:00 counted after the 1.5 s use effect
		// With the timer spent the use panel is gone, so the menu accepts the next purchase.
		Assert.False( Shown( "ItemUsePanel" ) );

		Run( "click MenuItemButton", "wait 1", "click GoldScoopButton", "click ConfButtonOK", "wait 1" );
		Assert.Equal( "11", Txt( "CreditText" ) );
		// Gold runs five minutes, against Silver's two.
		Assert.Equal( " 5:00", Txt( "TimeText" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job09_CreditsExpireAddSpendShowOnPlateAndKeepInCloud()
	{
		MainReady();
		// Seeds the ledger straight into the cloud store, the same place GameData reads credit
		// from at start.
		One<AcccessAppCCloud>().Save( "HistoryData", Entry( 200, 70 ) + Entry( 10, 30 ) );
		Restart();
		Assert.Equal( "30", Txt( "CreditText" ) );			// the 200-day-old 70 has expired
		Run( "click MenuItemButton", "wait 1", "click TutorialButton", "click TutorialButton" );
		Assert.Equal( "50", Txt( "CreditText" ) );
		// 30 + 20 from the tutorial = 50, minus the Silver scoop's 3 = 47; the second Restart
		// shows the spend was written back to the ledger rather than kept only in memory.
		Run( "click SilverScoopButton", "click ConfButtonOK", "wait 1" );
		Assert.Equal( "47", Txt( "CreditText" ) );
		Restart();
		Assert.Equal( "47", Txt( "CreditText" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job10_ShopOpensPurchaseViewWithoutQuittingAndSyncsCreditOnReturn()
	{
		MainReady();
		// The first shop press opens the purchase view without quitting; with no Store component
		// the count stays 0, so the plate still reads 0.
		string o = Run( "click ShopButton", "wait 1" );
		Assert.Contains( "[sound] se SE17", o );
		Assert.Contains( "[store] purchase view opened", o );
		Assert.False( Engine.QuitCalled );
		Assert.Equal( "0", Txt( "CreditText" ) );
		// Adds the Store component so that opening the view again pauses the app with 25 credits
		// bought.
		new GameObject( "Store" ).AddComponent<Store>();
		Run( "click ShopButton", "wait 1" );
		Assert.Equal( "25", Txt( "CreditText" ) );
		Run( "pause" );
		Assert.True( Engine.QuitCalled );						// an ordinary pause quits again
		// Raising the store count while the app is shut, then restarting, tests the sync at start
		// rather than on resume.
		new AppCCloud().Purchase.SetItemCount( "BLUESTONE_CATEGORY", 40 );
		Restart();
		Assert.Equal( "40", Txt( "CreditText" ) );			// credit bought while away is taken at start
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job11_OtherDialogOpensEachPageAndComesBack()
	{
		MainReady();
		Run( "click MenuOtherButton", "wait 1" );
		// Each Other page plays its own opening sound: SE01 for the collection, SE17 for the law
		// page.
		Assert.Contains( "[sound] se SE01", Run( "click OtherCollectionButton", "wait 1" ) );
		// A new game has collected none of the 50 kinds.
		Assert.Equal( "0/50", Txt( "CollectionNumText" ) );
		Run( "click MenuOtherButton" );
		Assert.Contains( "[sound] se SE17", Run( "click OtherLawButton" ) );
		Assert.True( Shown( "LowURLButton" ) );
		Run( "click LowButton" );
		Assert.False( Shown( "Low" ) );
		// Evaluate only asks the app to open the store listing; the matched log line includes its
		// trailing newline.
		Assert.Contains( "[app] open URL https://play.google.com/store/apps/details?id=com.example.sandtown&hl=ja\n", Run( "click OtherEvaluateButton" ) );
		Run( "click OtherTutorialButton" );
		Assert.True( Shown( "Tuto000" ) );
		Run( "click TutorialButton", "click TutorialButton" );	// pages 0 and 1; the rest are locked
		Assert.False( Shown( "TutorialCanvas" ) );
		Run( "click OtherNameChangeButton", "type NameChangeInputField Oasis", "click NameChangeOKButton", "wait 1" );
		Assert.False( Shown( "NameChangeCanvas" ) );
		// The new name is shown after the same prefix as the other town names in these tests.
		Assert.Equal( "砂町Oasis", Txt( "CityNameText" ) );
		Run( "click OtherCreditButton" );
		Assert.True( Shown( "CreditButton" ) );
		Run( "click CreditButton" );
		// Closing the credit page returns to the Other list rather than to the main scene.
		Assert.False( Shown( "Credit" ) );
		Assert.True( Shown( "OtherCollectionButton" ) );
		Run( "click MenuMainButton", "wait 1" );
		Assert.False( Shown( "Other" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job18_BottomMenuSwitchesDialogsAndOpensAdWall()
	{
		MainReady();
		// SE11 marks a refused press here, as in the item and share tests.
		Assert.Contains( "[sound] se SE11", Run( "click MenuMainButton" ) );	// nothing to close
		Run( "click MenuOtherButton", "wait 1", "click OtherCollectionButton", "click MenuOtherButton" );
		// Pressing the Other button from the collection page goes back to the Other list and hides
		// the collection.
		Assert.True( Shown( "OtherLawButton" ) );
		Assert.False( Shown( "Collection" ) );
		// The Item dialog shows its tutorial on the first visit, so two presses are needed before
		// its buttons appear.
		Run( "click MenuMainButton", "wait 1", "click MenuItemButton", "wait 1", "click TutorialButton", "click TutorialButton" );
		Assert.True( Shown( "GodScoopButton" ) );
		Run( "click MenuMainButton", "wait 1" );
		Assert.False( Shown( "Item" ) );
		string o = Run( "click MenuRecommendButton" );
		Assert.Contains( "[sound] se SE01", o );
		// The wall is shown and closed within the single press.
		Assert.Contains( "[ads] full-screen ad shown and closed: YOUR_FULLSCREEN_WALL_SPOT_ID", o );
		Assert.Contains( "[sound] se SE04", Run( "wait 1", "tap TouchBox" ) );	// play goes on once the wall closes
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job19_AdsShowOnMainHideForDialogsAndShowFullScreenAfter()
	{
		string o = NewGame() + Run( "wait 3" );
		// Ad visibility is queried by view id, so the banner and icon ids are parsed out of the ad
		// log lines.
		int banner = int.Parse( Regex.Match( o, @"\[ads\] view (\d+): BANNER" ).Groups[1].Value );
		int icon = int.Parse( Regex.Match( o, @"\[ads\] view (\d+): ICON" ).Groups[1].Value );
		Run( "click TutorialButton", "click TutorialButton" );
		Assert.True( IMobileSdkAdsUnityPlugin.IsVisible( banner ) );
		Assert.True( IMobileSdkAdsUnityPlugin.IsVisible( icon ) );
		Run( "click MenuOtherButton", "wait 1" );
		// Opening a dialog hides only the icon ad; the banner stays.
		Assert.False( IMobileSdkAdsUnityPlugin.IsVisible( icon ) );
		Assert.True( IMobileSdkAdsUnityPlugin.IsVisible( banner ) );
		Assert.Contains( "[ads] full-screen ad shown and closed: YOUR_FULLSCREEN_SPOT_ID", Run( "click MenuMainButton", "wait 1" ) );
		Assert.True( IMobileSdkAdsUnityPlugin.IsVisible( icon ) );
		// With the network off, the error dialog's button removes both ads.
		Run( "network off", "wait 1", "click NetErrorButton" );
		Assert.False( IMobileSdkAdsUnityPlugin.IsVisible( banner ) );
		Assert.False( IMobileSdkAdsUnityPlugin.IsVisible( icon ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job22_SnsButtonSharesTextWithScreenshotOncePerPost()
	{
		MainReady();
		// Two quick presses: the first starts the post, the second is refused while it is still
		// running.
		string o = Run( "click SnsButton", "click SnsButton", "wait 2" );
		Assert.Contains( "[sound] se SE01", o );
		Assert.Contains( "[sound] se SE11", o );				// a second press while posting is refused
		// The screenshot is saved as image.png in the data directory and must exist when the share
		// is logged; the url field is empty.
		Assert.Contains( "[share] text: \"流砂からいろんな物が流れてくる！ 無料コレクションゲーム【砂町原山】 www.sandgame.example #sunamachi_harayama\" url: \"\" image: "
			+ DataDir + "/image.png (exists)", o );
		Run( "pause" );
		Assert.False( Engine.QuitCalled );						// leaving for the share sheet does not quit
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void CreditLedgerMergesSameDaySpendsOldestFirstDropsExpiredAndEmpty()
	{
		MainReady();
		GameData gd = One<GameData>();
		Assert.Equal( 0, gd.GetCredit() );						// empty store
		Assert.False( gd.SubCredit( 1 ) );
		// A failed spend writes nothing, so the ledger stays an empty string.
		Assert.Equal( "", Ledger() );
		string recent = Entry( 2, 50 );
		// The entry 181 days old is past expiry but the one 179 days old is not, and the zero
		// entry counts nothing, so the live credit is 30 + 50 = 80.
		One<AcccessAppCCloud>().Save( "HistoryData", Entry( 181, 70 ) + Entry( 179, 30 ) + Entry( 5, 0 ) + recent );
		Assert.Equal( 80, gd.GetCredit() );
		Assert.Equal( "80", Txt( "CreditText" ) );
		Assert.True( gd.SubCredit( 40 ) );						// 30 from the oldest live entry, 10 from the next
		// After the spend, the expired, zero and emptied entries are all gone, leaving only the
		// recent one reduced to 40.
		Assert.Equal( recent.Replace( "@50,", "@40," ), Ledger() );
		gd.AddCredit( 5 );										// another day: a new entry
		gd.AddCredit( 7 );										// the same day: joins it
		string[] entries = Ledger().Split( new[] { ',' }, StringSplitOptions.RemoveEmptyEntries );
		Assert.Equal( new[] { "40", "12" }, entries.Select( e => e.Split( '@' )[1] ).ToArray() );
		// The merged entry carries today's date, so new credit is dated when it is added.
		Assert.Equal( DateTime.Today, DateTime.FromBinary( long.Parse( entries[1].Split( '@' )[0] ) ).Date );
		// 40 + 12 = 52.
		Assert.Equal( "52", Txt( "CreditText" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void ExpiredCreditIsNotAddedBackAtStartButCreditBoughtWhileAwayIs()
	{
		MainReady();
		One<GameData>().AddCredit( 20 );
		One<GameData>().SubCredit( 3 );						// the shop's purchase count is now 17
		// Replacing the ledger: the 200-day-old 12 is expired, so only the 30-day-old 5 is live.
		One<AcccessAppCCloud>().Save( "HistoryData", Entry( 200, 12 ) + Entry( 30, 5 ) );
		Restart();
		// Only the live 5 shows; the store count of 17 does not bring the expired credit back.
		Assert.Equal( "5", Txt( "CreditText" ) );
		Assert.Single( Ledger().Split( new[] { ',' }, StringSplitOptions.RemoveEmptyEntries ) );	// the pruned ledger is written
		Run( "pause" );
		new AppCCloud().Purchase.SetItemCount( "BLUESTONE_CATEGORY", 15 );	// 10 bought while away
		Restart();
		// The store count of 15 against the 5 last synced adds 10 to the ledger, giving 15.
		Assert.Equal( "15", Txt( "CreditText" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void ItemTimerPanelShowsMinutesAndSecondsCappedAt9959()
	{
		MainReady();
		// Seeds a running scoop directly in PlayerPrefs before the restart loads it.
		PlayerPrefs.SetInt( "ItemData:ScoopKind", 0 );
		PlayerPrefs.SetFloat( "ItemData:ScoopRemainingTime", 128.5f );
		PlayerPrefs.Save();
		Restart();
		Assert.Equal( " 2:08", Txt( "TimeText" ) );			// during the opening wipe: not counting yet
		Run( "wait 3" );
		// 125.5 s is 2 min 5.5 s; the half second is dropped.
		Assert.Equal( " 2:05", Txt( "TimeText" ) );			// counting: 125.5 s left
		PlayerPrefs.SetInt( "ItemData:ScoopKind", 2 );
		PlayerPrefs.SetFloat( "ItemData:ScoopRemainingTime", 7200f );
		PlayerPrefs.Save();
		Restart();
		// 7200 s is 120 minutes, past the 99:59 the panel can show, so it is capped; three seconds
		// later 7197 s is still over the cap.
		Assert.Equal( "99:59", Txt( "TimeText" ) );
		Run( "wait 3" );
		Assert.Equal( "99:59", Txt( "TimeText" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void DialogSwitchFadesForListedPairsAndSwitchesAtOnceOtherwise()
	{
		MainReady();
		Run( "click MenuOtherButton" );							// main→Other is listed: the wipe covers first
		Assert.False( Shown( "Other" ) );
		Assert.Equal( DialogController.DIALOGSTATE.STATE_DLGIN_FADE_OUT, State );
		Run( "wait 1" );
		Assert.True( Shown( "Other" ) );
		Assert.Equal( DialogController.DIALOGSTATE.STATE_OTHER, State );
		Run( "click OtherCollectionButton" );					// not listed: in the same frame
		Assert.True( Shown( "Collection" ) );
		Assert.False( Shown( "Other" ) );
		Assert.Equal( DialogController.DIALOGSTATE.STATE_COLLECTION, State );
		Run( "click MenuOtherButton" );
		Assert.True( Shown( "Other" ) );
		Assert.False( Shown( "Collection" ) );
		Run( "click MenuMainButton" );							// Other→main is listed: Other stays under the wipe
		Assert.True( Shown( "Other" ) );
		Assert.Equal( DialogController.DIALOGSTATE.STATE_DLGOUT_FADE_OUT, State );
		Run( "wait 1" );
		Assert.False( Shown( "Other" ) );
		Assert.Equal( DialogController.DIALOGSTATE.STATE_NON, State );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void BuyingNeedsCreditAtLeastThePriceAndCancelKeepsIt()
	{
		MainReady();
		One<GameData>().AddCredit( 80 );
		Run( "click MenuItemButton", "wait 1", "click TutorialButton", "click TutorialButton" );
		Run( "click GodScoopButton" );							// 100 of 100: affordable
		Assert.True( Shown( "ConfBG" ) );
		// Cancel plays SE02, closes the confirmation and spends nothing.
		Assert.Contains( "[sound] se SE02", Run( "click ConfButtonCancel" ) );
		Assert.False( Shown( "ConfBG" ) );
		Assert.Equal( "100", Txt( "ItemVreditText" ) );
		Run( "click GodScoopButton", "click ConfButtonOK", "wait 2", "click MenuItemButton", "wait 1" );
		Assert.Equal( "0", Txt( "ItemVreditText" ) );
		// Once credit is under the Silver scoop's price, its button takes the item_use_credit_03
		// sprite, and a press is refused with SE11 without opening the confirmation.
		Assert.Equal( "item_use_credit_03", Get<Image>( "SilverScoopButton" ).sprite.name );
		Assert.Contains( "[sound] se SE11", Run( "click SilverScoopButton" ) );
		Assert.False( Shown( "ConfBG" ) );
		Assert.Equal( "0", Txt( "CreditText" ) );
		Assert.Empty( Engine.Errors );
	}
}
