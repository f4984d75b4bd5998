/*
 * Tests saving, restarting and time spent away in the main scene. Each test plays a new game and
 * changes it through clicks or by setting fields on GameData, GameController, GlassBall or
 * PlayerPrefs. It then pauses, which saves and quits, and Restart reloads what was saved. The
 * helpers seed the collection, back-date the save time that offline progress is measured from, and
 * look up by id the notifications scheduled on pause.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Note = UnityEngine.AndroidJavaObject.Notification;

public class SaveTests : World
{
	/// <summary>A new game in the main scene with the first tutorial closed.</summary>
	void Play( string town = "Test" )
	{
		MainReady( town );
		Assert.False( One<GameController>().GetGamePause() );
	}

	/// <summary>Collection kinds 0..n-1 and every tutorial marked as seen, set through the game's own data.</summary>
	static void Kinds( int n )
	{
		GameData d = One<GameData>();
		d.save_data.Whole.TutoStage |= 0x1f;
		// One Add per kind leaves each of kinds 0 to n-1 with a count of one; Kinds(0) only marks
		// the tutorials.
		for( int i = 0; i < n; i++ ) d.save_data.Collection.Add( i );
	}

	static ExcavationObj[] Relics()
	{
		// The tests index this result, treating [0] as the normal relic and [1] as the rare one.
		return GameObject.FindGameObjectsWithTag( "ExcavationItem" ).Select( g => g.GetComponent<ExcavationObj>() ).ToArray();
	}

	static void SavedSecondsAgo( double seconds )
	{
		// Back-dates the stored save time, which a restart measures time away from, so 30 here
		// acts as 30 s offline.
		PlayerPrefs.SetString( "savetime", DateTime.Now.AddSeconds( -seconds ).ToBinary().ToString() );
		PlayerPrefs.Save();
	}

	static Note Scheduled( int id ) { return AndroidJavaObject.Scheduled.FirstOrDefault( n => n.Id == id ); }

	[Fact]
	public void Job16_TimeGaugeMinusWidensTheScaleAndMovesTheDropMarker()
	{
		Play();
		Transform drop = GameObject.Find( "Timegage_Drop(Clone)" ).transform;
		float x = drop.localPosition.x;
		// Minus widens the gauge from 10 to 30 minutes and turns the plus button back to its
		// normal sprite.
		Assert.Contains( "[sound] se SE01", Run( "click MinusButton" ) );
		Assert.False( Shown( "Timegage_10min" ) );
		Assert.True( Shown( "Timegage_30min" ) );
		Assert.Equal( "icon_plus_01", Sprite( "PlusButton" ) );
		// the relic's time left is now a third of the share of the gauge: its marker jumps towards the arrival end
		Assert.True( drop.localPosition.x < x - 10, drop.localPosition.x + " vs " + x );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job17_EscapeButtonHidesAndShowsTheMenus()
	{
		Play();
		// Escape hides the top and bottom menus and swaps the play area to TouchBox_Wide, which
		// still takes taps; a second press restores everything.
		Assert.Contains( "[sound] se SE01", Run( "click EscapeButton" ) );
		Assert.False( Shown( "MenuTopOpen" ) );
		Assert.True( Shown( "MenuTopClose" ) );
		Assert.False( Shown( "MenuBottomPanel" ) );
		Assert.False( Shown( "TouchBox" ) );
		Assert.Contains( "[sound] se SE04", Run( "tap TouchBox_Wide" ) );
		Run( "click EscapeButton" );
		Assert.True( Shown( "MenuTopOpen" ) );
		Assert.False( Shown( "MenuTopClose" ) );
		Assert.True( Shown( "MenuBottomPanel" ) );
		Assert.True( Shown( "TouchBox" ) );
		Assert.False( Shown( "TouchBox_Wide" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void MenusHiddenAtPauseStartHiddenAndComeBackWithTheTownName()
	{
		Play( "Sabaku" );
		// Hiding the menus before the pause saves TopMenuHide, so the next start keeps them
		// hidden.
		Run( "click EscapeButton", "pause" );
		Restart();
		Assert.False( Shown( "MenuTopOpen" ) );
		Assert.True( Shown( "MenuTopClose" ) );
		Assert.False( Shown( "MenuBottomPanel" ) );
		// A tap at a coordinate still reaches the play area while the menus are hidden.
		Assert.Contains( "[sound] se SE04", Run( "wait 1", "tap 0 3.5" ) );
		Run( "click EscapeButton" );
		Assert.True( Shown( "MenuBottomPanel" ) );
		Assert.Equal( "砂町Sabaku", Txt( "CityNameText" ) );
		Assert.Equal( 0, One<GameData>().save_data.Option.TopMenuHide );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job20_PauseSavesAndQuitsAndTheNextStartResumesTheTown()
	{
		Play( "Sabaku" );
		Run( "wait 5" );
		GlassBall ball = One<GlassBall>();
		int kind = Relics()[0].ExcavationKind;
		Run( "pause" );
		Assert.True( Engine.QuitCalled );
		// The ball timings are read after the pause save, so after the restart the total must
		// match exactly and the progress must fall within 3.5 s of time passed while restarting.
		float total = ball.ArrivalTimeTotal, progress = ball.ArrivalTimeProgress;
		Restart();
		Assert.Equal( "GameMain", Engine.SceneName );
		Assert.Equal( "砂町Sabaku", Get<Text>( "CityNameText" ).text );
		ball = One<GlassBall>();
		Assert.Equal( total, ball.ArrivalTimeTotal );
		Assert.InRange( ball.ArrivalTimeProgress, progress, progress + 3.5f );
		Assert.Equal( kind, Assert.Single( Relics() ).ExcavationKind );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job21_PauseSchedulesTheGlassBallNotificationsAndTheNextStartClearsThem()
	{
		Play();
		Run( "pause" );
		Assert.True( Engine.QuitCalled );
		// 36283 and 36284 are the glass ball notifications; the second repeats an hour, 3600 s,
		// after the first.
		Note first = Scheduled( 36283 ), second = Scheduled( 36284 );
		Assert.Equal( "ガラス玉が穴をふさいでいます", first.Text );
		Assert.True( first.Seconds >= 60 );
		Assert.Equal( first.Seconds + 3600, second.Seconds );
		Restart();
		Assert.Null( Scheduled( 36283 ) );
		Assert.Null( Scheduled( 36284 ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job23_CompletedCollectionOpensTheRewardAndTheDropPlateReopensIt()
	{
		Play();
		GameController gc = One<GameController>();
		Assert.DoesNotContain( "se SE20", Run( "click DropPlate" ) );
		Assert.False( Shown( "Reward" ) );
		// Marking all 50 kinds collected opens the reward by itself within a tenth of a second and
		// pauses the game until OK is pressed.
		Kinds( 50 );
		Assert.Contains( "[sound] se SE20", Run( "wait 0.1" ) );
		Assert.True( Shown( "RewardOKButton" ) );
		Assert.True( gc.GetGamePause() );
		Assert.Contains( "[sound] se SE01", Run( "click RewardOKButton" ) );
		Assert.False( Shown( "Reward" ) );
		Assert.False( gc.GetGamePause() );
		Run( "pause" );
		Restart();
		// After a restart the reward does not open on its own again, but the drop plate brings it
		// back on demand.
		Assert.False( Shown( "Reward" ) );
		Assert.Contains( "[sound] se SE20", Run( "click DropPlate" ) );
		Assert.True( Shown( "RewardOKButton" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void TimeGaugeScaleStopsAtTenMinutesAndEightHoursWithTheLimitSprites()
	{
		Play();
		Kinds( 3 );
		Run( "wait 0.1" );
		// With three kinds collected, the tests treat child 1 of Timegage_Drops as the rare
		// relic's marker.
		Transform rareDrop = GameObject.Find( "Timegage_Drops" ).transform.GetChild( 1 );
		// a rare relic 45+ minutes away sits at the far end of the 10 minute gauge
		Assert.Equal( 154f, rareDrop.localPosition.x );
		// At 10 minutes plus is at its limit: its sprite is icon_plus_03, and a press makes no
		// sound and changes nothing.
		Assert.Equal( "icon_plus_03", Sprite( "PlusButton" ) );
		Assert.DoesNotContain( "se SE01", Run( "click PlusButton" ) );
		Assert.True( Shown( "Timegage_10min" ) );
		// The scales step 10 min, 30 min, 2 hr, 8 hr: two presses reach 2 hr and the third reaches
		// 8 hr, where minus takes icon_minus_03 and refuses further presses.
		Run( "click MinusButton", "click MinusButton" );
		Assert.Equal( "icon_minus_01", Sprite( "MinusButton" ) );
		Assert.Contains( "se SE01", Run( "click MinusButton" ) );
		Assert.True( Shown( "Timegage_8hr" ) );
		Assert.Equal( "icon_minus_03", Sprite( "MinusButton" ) );
		Assert.InRange( rareDrop.localPosition.x, -153f, 0f );
		Assert.DoesNotContain( "se SE01", Run( "click MinusButton" ) );
		Assert.True( Shown( "Timegage_8hr" ) );
		Run( "click PlusButton" );
		Assert.True( Shown( "Timegage_2hr" ) );
		Assert.Equal( "icon_minus_01", Sprite( "MinusButton" ) );
		Assert.Equal( "icon_minus_02", Get<Button>( "MinusButton" ).spriteState.pressedSprite.name );
		Run( "click PlusButton", "click PlusButton" );
		Assert.True( Shown( "Timegage_10min" ) );
		Assert.Equal( "icon_plus_03", Sprite( "PlusButton" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void SaveDataOfAnotherOrNoVersionIsRefused()
	{
		Play( "Keep" );
		GameData d = One<GameData>();
		// Version 1 with a different name and BGM 0 makes Load refuse the whole save, so the
		// values in memory stay as they were.
		PlayerPrefs.SetInt( "SaveDataVersion", 1 );
		PlayerPrefs.SetString( "SunamachiName", "Other" );
		PlayerPrefs.SetInt( "Option:BGM", 0 );
		Assert.False( d.Load() );
		Assert.Equal( "Keep", d.save_data.Whole.SunamachiName );
		Assert.Equal( 1, d.save_data.Option.BGM );
		Assert.Equal( "砂町Keep", Get<Text>( "CityNameText" ).text );
		PlayerPrefs.Save();
		// Once saved to disk, the mismatched version makes the next start show the title, as for a
		// new player.
		Restart();
		Run( "wait 4" );
		Assert.Equal( "Title", Engine.SceneName );
		string prefs = Path.Combine( DataDir, "playerprefs.txt" );
		// Removing the SaveDataVersion line from the prefs file leaves no version at all, which is
		// refused the same way.
		File.WriteAllLines( prefs, File.ReadAllLines( prefs ).Where( l => !l.StartsWith( "SaveDataVersion\t" ) ) );
		Restart();
		Run( "wait 4" );
		Assert.Equal( "Title", Engine.SceneName );
		Assert.False( One<GameData>().Load() );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void OptionsAndCollectionComeBackAfterRestart()
	{
		Play();
		GameData.SaveData_Collection c = One<GameData>().save_data.Collection;
		// Kinds(0) only marks the tutorials seen; kind 3 is then added twice, and kind 40 once
		// with its new mark cleared.
		Kinds( 0 );
		c.Add( 3 );
		c.Add( 3 );
		c.Add( 40 );
		c.ClearNovelty( 40 );
		Run( "click MenuOtherButton", "wait 1", "toggle BGMToggle", "toggle SEToggle", "click MenuMainButton", "wait 1", "click EscapeButton", "pause" );
		Restart();
		GameData.SaveData s = One<GameData>().save_data;
		// Both notification options keep their value 1, and TopMenuHide is 1, which shows
		// TouchBox_Wide on start.
		Assert.Equal( new[] { 0, 0, 1, 1, 1 }, new[] { s.Option.BGM, s.Option.SE, s.Option.LocalNotification, s.Option.PushNotification, s.Option.TopMenuHide } );
		Assert.True( Shown( "TouchBox_Wide" ) );
		Assert.False( Shown( "TouchBox" ) );
		Assert.Equal( 2, s.Collection.GetNum( 3 ) );
		Assert.True( s.Collection.IsNovelty( 3 ) );
		Assert.Equal( 1, s.Collection.GetNum( 40 ) );
		Assert.False( s.Collection.IsNovelty( 40 ) );
		Assert.Equal( 2, s.Collection.GetKindNum() );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void ObjectSaveKeepsMovingRelicsOnlyWithTheirFrameByRarity()
	{
		Play();
		Kinds( 5 );
		GameData d = One<GameData>();
		// Set so that the bonus scoop relic is placed during the 0.2 s wait, becoming the third
		// relic.
		One<GameController>().BonusScoopReplaceTime = 899.9f;
		Run( "wait 0.2" );
		ExcavationObj[] r = Relics();
		Assert.Equal( 3, r.Length );
		Assert.Equal( ExcavationData.BONUSSCOOP_ID, r[2].ExcavationKind );
		// Each slot stores a kind and a frame, 0 for the normal relic and 1 for the rare one.
		d.Save();
		Assert.Equal( r[0].ExcavationKind, PlayerPrefs.GetInt( "ExcavationObjParam00:ItemKind" ) );
		Assert.Equal( 0, PlayerPrefs.GetInt( "ExcavationObjParam00:frame" ) );
		Assert.Equal( r[1].ExcavationKind, PlayerPrefs.GetInt( "ExcavationObjParam01:ItemKind" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "ExcavationObjParam01:frame" ) );
		// pick up the normal relic, and add one that is not placed yet
		r[0].SetArrival();
		Run( "tap ExcavationPrefab(Clone)" );
		Assert.Equal( ExcavationObj.ITEMMODE_PICKUP, r[0].mode );
		GameObject fresh = UnityEngine.Object.Instantiate( Resources.Load<GameObject>( "ExcavationPrefab" ) );
		fresh.GetComponent<ExcavationObj>().ExcavationKind = 7;
		// The picked-up relic and the unplaced new one are both left out, so the rare relic moves
		// to slot 00 and slot 01 is marked empty with -1.
		d.Save();
		Assert.Equal( r[1].ExcavationKind, PlayerPrefs.GetInt( "ExcavationObjParam00:ItemKind" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "ExcavationObjParam00:frame" ) );
		Assert.Equal( -1, PlayerPrefs.GetInt( "ExcavationObjParam01:ItemKind" ) );
		// with one more, three relics move when the new ones save at their start: the two slots take the first two
		UnityEngine.Object.Instantiate( Resources.Load<GameObject>( "ExcavationPrefab" ) ).GetComponent<ExcavationObj>().ExcavationKind = 8;
		// Kind 8, the third moving relic, gets no slot.
		Run( "wait 0.1" );
		Assert.Equal( r[1].ExcavationKind, PlayerPrefs.GetInt( "ExcavationObjParam00:ItemKind" ) );
		Assert.Equal( 7, PlayerPrefs.GetInt( "ExcavationObjParam01:ItemKind" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void OfflineTimeAdvancesTheBallAndBonusTimerAndLandsRelicsWhoseTimeIsUp()
	{
		Play();
		One<GameController>().BonusScoopReplaceTime = 100;
		Run( "pause" );
		float progress = One<GlassBall>().ArrivalTimeProgress, relicProgress = Relics()[0].ArrivalTimeProgress;
		SavedSecondsAgo( 30 );
		Restart();
		Assert.InRange( One<GlassBall>().ArrivalTimeProgress, progress + 30, progress + 33.5f );
		Assert.InRange( Relics()[0].ArrivalTimeProgress, relicProgress + 30, relicProgress + 33.5f );
		// The bonus timer started at 100, so 30 s away moves it to about 130.
		Assert.InRange( One<GameController>().BonusScoopReplaceTime, 129.5f, 130.5f );
		// an hour away: the ball fills, the relic has arrived, the bonus due soon is set 5-15 s before its recast
		One<GameController>().BonusScoopReplaceTime = 880;
		Run( "pause" );
		SavedSecondsAgo( 3600 );
		Restart();
		// An hour is more than the ball needs to fill, so it now chokes the hole, and the relic
		// has stopped at its full arrival time with its collision shown.
		Assert.True( One<GlassBall>().GetHallChoke() );
		ExcavationObj relic = Assert.Single( Relics() );
		Assert.Equal( ExcavationObj.ITEMMODE_STOP, relic.mode );
		Assert.Equal( relic.ArrivalTimeTotal, relic.ArrivalTimeProgress );
		Assert.True( Shown( "ExcavationCollision" ) );
		Assert.InRange( One<GameController>().BonusScoopReplaceTime, 885f, 895f );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void OfflineTimeBeforeTheGlassFillsIsAllThatLeavesTheDekoPinTime()
	{
		Play();
		GameController gc = One<GameController>();
		gc.DekoPin = true;
		gc.DekoPinTime = TimeSpan.FromSeconds( 1000 );
		One<GameData>().Save();
		SavedSecondsAgo( 10 );
		// The scene is reloaded directly rather than through Restart; 1000 - 10 s away = 990, so
		// the check allows 989 to 991.
		Application.LoadLevel( "GameMain" );
		Run( "wait 0.1" );
		Assert.True( One<GameController>().DekoPin );
		Assert.InRange( One<GameController>().DekoPinTime.TotalSeconds, 989, 991 );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void OfflineTimeAfterTheGlassFillsMovesRelicsAtTheChokeRate()
	{
		Play();
		Kinds( 3 );
		Run( "wait 1" );
		GlassBall ball = One<GlassBall>();
		// Filling the ball by hand makes it choke the hole within the next 0.1 s.
		ball.ArrivalTimeProgress = ball.ArrivalTimeTotal;
		Run( "wait 0.1" );
		Assert.True( ball.GetHallChoke() );
		float progress = Relics()[1].ArrivalTimeProgress;
		Run( "pause" );
		SavedSecondsAgo( 1800 );
		Restart();
		// After the choke, time away moves relics at one sixth: 1800 s / 6 = 300 s.
		Assert.InRange( Relics()[1].ArrivalTimeProgress, progress + 300, progress + 301 );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void PauseNotifiesTheRareRelicOnlyAndNeverQuitsFromTheShopOrNotifiesWhenTurnedOff()
	{
		Play();
		Kinds( 3 );
		Run( "wait 1" );
		ExcavationObj rare = Relics()[1];
		// A pause from the shop neither quits nor schedules notifications.
		Run( "click ShopButton", "wait 1" );
		Assert.False( Engine.QuitCalled );
		Assert.Null( Scheduled( 36283 ) );
		Run( "pause" );
		Assert.True( Engine.QuitCalled );
		// the ball has under a minute left: the notification still waits 60 s
		Assert.Equal( 60, Scheduled( 36283 ).Seconds );
		Assert.Equal( 3660, Scheduled( 36284 ).Seconds );
		Note first = Scheduled( 36020 ), second = Scheduled( 36021 );
		Assert.Equal( "めずらしい拾い物が流れてきました", first.Text );
		// the time past the glass's fill runs at the choke rate, 1/6
		GlassBall ball = One<GlassBall>();
		float full = ball.ArrivalTimeTotal - ball.ArrivalTimeProgress, left = rare.ArrivalTimeTotal - rare.ArrivalTimeProgress;
		// Example: with 20 s to fill and the rare relic 100 s out, 20 + (100 - 20) × 6 = 500 s;
		// the one-second range allows for truncation.
		Assert.InRange( first.Seconds, (int)( full + ( left - full ) * 6 ) - 1, (int)( full + ( left - full ) * 6 ) );
		Assert.Equal( first.Seconds + 3600, second.Seconds );
		Assert.Null( Scheduled( 37548 ) );
		Assert.Null( Scheduled( 37549 ) );
		Restart();
		// With the local notification option turned off, a pause still quits but schedules nothing
		// with a non-zero id.
		Run( "click MenuOtherButton", "wait 1", "toggle LocalNotificationToggle", "click MenuMainButton", "wait 1", "pause" );
		Assert.True( Engine.QuitCalled );
		Assert.DoesNotContain( AndroidJavaObject.Scheduled, n => n.Id != 0 );
		Assert.Empty( Engine.Errors );
	}
}
