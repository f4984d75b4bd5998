/*
 * Drives the game end to end through World's text commands (wait, click, type, toggle, tap,
 * network, pause) and checks the printed log, the active scene, which objects exist and component
 * state. Each test gets a new World and so an empty saved-data folder, which means flows begin at
 * the splash unless NewGame, MainReady or Restart move them on. Restart reuses that folder, which
 * lets a test check what persists across launches. The last group calls the tween and shake
 * classes directly with fixed time steps and checks exact interpolated values, and all tests but
 * that one end by requiring Engine.Errors to be empty.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so World's constructor starts a fresh game on a fresh
/// data folder every time.
/// </summary>
public class TitleAndSettingsTests : World
{
	/// <summary>
	/// Returns the first of Tuto000 to Tuto008 that exists in the scene, or null when no page is
	/// open.
	/// </summary>
	static string Page()
	{
		for( int i = 0; i < 9; i++ ) if( GameObject.Find( "Tuto00" + i ) != null ) return "Tuto00" + i;
		return null;
	}

	/// <summary>
	/// These tests treat the last AudioSource under the SoundManager as the music player, while the
	/// Sound test reads index 1 as an effect slot and index 3 as a looping source.
	/// </summary>
	static AudioSource Bgm()
	{
		return One<SoundManager>().gameObject.GetComponentsInChildren<AudioSource>().Last();
	}


	[Fact]
	public void Job02_TitleStartAsksNewPlayerForTownNameThenEntersMain()
	{
		// Eight seconds carries the game past the splash to the title, the same pair NewGame uses.
		Run( "wait 6", "wait 2" );
		Assert.Equal( "Title", Engine.SceneName );
		Assert.False( Shown( "NameChangeCanvas" ) );
		string blink = Get<Image>( "StartButton" ).sprite.name;
		// The start button blinks by swapping sprites, so within 0.3 s its sprite name must
		// differ.
		Run( "wait 0.3" );
		Assert.NotEqual( blink, Get<Image>( "StartButton" ).sprite.name );
		Assert.Contains( "[sound] se SE17", Run( "click StartButton", "wait 1" ) );
		// A first-time player gets a name dialog with a default name filled in, and the scene
		// stays Title until OK is pressed.
		Assert.Equal( "原山", Get<InputField>( "NameChangeInputField" ).text );
		Assert.Equal( "Title", Engine.SceneName );
		Assert.Contains( "[sound] se SE01", Run( "type NameChangeInputField Sabaku", "click NameChangeOKButton" ) );
		Assert.False( Shown( "NameChangeCanvas" ) );
		Run( "wait 3" );
		Assert.Equal( "GameMain", Engine.SceneName );
		// The city label puts a fixed prefix before the typed name, so "Sabaku" shows as 砂町Sabaku.
		Assert.Equal( "砂町Sabaku", Get<Text>( "CityNameText" ).text );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job03_OtherDialogRenamesTownAndRefusesEmptyName()
	{
		MainReady( "Abc" );
		Run( "click MenuOtherButton", "wait 1", "click OtherNameChangeButton" );
		Assert.Equal( "Abc", Get<InputField>( "NameChangeInputField" ).text );
		// A type command with no text empties the field and logs SE11.
		Assert.Contains( "[sound] se SE11", Run( "type NameChangeInputField" ) );
		// With an empty field the OK button shows the icon_okay_03 sprite, and clicking it plays
		// nothing and leaves the dialog open.
		Assert.Equal( "icon_okay_03", Get<Image>( "NameChangeOKButton" ).sprite.name );
		Assert.DoesNotContain( "[sound]", Run( "click NameChangeOKButton", "wait 1" ) );
		Assert.True( Shown( "NameChangeCanvas" ) );
		Assert.Equal( "砂町Abc", Get<Text>( "CityNameText" ).text );
		Run( "type NameChangeInputField Xyz" );
		Assert.Equal( "icon_okay_01", Get<Image>( "NameChangeOKButton" ).sprite.name );
		Assert.Contains( "[sound] se SE01", Run( "click NameChangeOKButton" ) );
		Assert.False( Shown( "NameChangeCanvas" ) );
		Assert.True( Shown( "OtherNameChangeButton" ) );
		Assert.Equal( "砂町Xyz", Get<Text>( "CityNameText" ).text );
		// The new name is saved, so it survives a restart.
		Restart();
		Assert.Equal( "砂町Xyz", Get<Text>( "CityNameText" ).text );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job13_FirstTutorialShowsOnceAndCanBeBrowsedFromOther()
	{
		NewGame();
		Run( "wait 3" );
		// The first tutorial appears on its own three seconds into the main scene and has two
		// pages.
		Assert.Equal( "Tuto000", Page() );
		Assert.Contains( "[sound] se SE17", Run( "click TutorialButton" ) );
		Assert.Equal( "Tuto001", Page() );
		Run( "click TutorialButton" );
		Assert.False( Shown( "TutorialCanvas" ) );
		Run( "click MenuOtherButton", "wait 1", "click OtherTutorialButton" );
		Assert.Equal( "Tuto000", Page() );
		Run( "click TutorialButton" );
		Assert.Equal( "Tuto001", Page() );
		Run( "click TutorialButton" );
		Assert.False( Shown( "TutorialCanvas" ) );
		Assert.True( Shown( "OtherTutorialButton" ) );
		// After a restart the tutorial does not reopen, which shows it has been marked as seen in
		// the saved data.
		Restart();
		Run( "wait 3" );
		Assert.False( Shown( "TutorialCanvas" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job14_SettingsTogglesSilenceSoundSkipNotificationsAndSurviveRestart()
	{
		MainReady();
		Run( "click MenuOtherButton", "wait 1" );
		Assert.Contains( "[sound] se SE09", Run( "toggle BGMToggle" ) );
		// The SE toggle's own click still logs SE09; only the sounds after it are silenced.
		Assert.Contains( "[sound] se SE09", Run( "toggle SEToggle" ) );
		Assert.DoesNotContain( "[sound]", Run( "toggle LocalNotificationToggle", "toggle PushNotificationToggle", "click MenuMainButton", "wait 1" ) );
		// Pausing quits the app, and with local notifications off no notification with this id is
		// scheduled.
		Run( "pause" );
		Assert.True( Engine.QuitCalled );
		Assert.DoesNotContain( AndroidJavaObject.Scheduled, n => n.Id == 36283 );
		Restart();
		Assert.DoesNotContain( "[sound]", Run( "click MenuOtherButton", "wait 1" ) );
		// All four options read off after the restart, so they are written to the saved data.
		foreach( string t in new[] { "BGMToggle", "SEToggle", "LocalNotificationToggle", "PushNotificationToggle" } )
			Assert.False( Get<Toggle>( t ).isOn, t );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job15_SoundPlaysBgmPerScreenWithFadesAndEffects()
	{
		// The title plays motif04.
		Assert.Contains( "[sound] bgm motif04", Run( "wait 6", "wait 2" ) );
		string main = Run( "click StartButton", "wait 1", "type NameChangeInputField T", "click NameChangeOKButton", "wait 3" );
		// The main scene may open with either motif01 or motif03.
		Assert.Matches( @"\[sound\] bgm motif0[13]", main );
		Run( "wait 3", "click TutorialButton", "click TutorialButton" );
		Assert.Equal( 1f, Bgm().volume );
		// Opening the Other menu fades the music. At 0.1 s the volume is partway down, after 1 s
		// motif02 or motif04 has started and is still fading in, and after one more second it is
		// back to full.
		Assert.Contains( "[sound] se SE01", Run( "click MenuOtherButton", "wait 0.1" ) );
		Assert.InRange( Bgm().volume, 0.01f, 0.99f );
		Assert.Matches( @"\[sound\] bgm motif0[24]", Run( "wait 1" ) );
		Assert.InRange( Bgm().volume, 0.01f, 0.99f );
		Run( "wait 1" );
		Assert.Equal( 1f, Bgm().volume );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job24_NetworkErrorAtSplashHoldsUntilRetryGoesToTitle()
	{
		// Job26 shows the splash still up at 4.5 s and the title by 5.2 s, so at 7 s a lost
		// network is plainly holding the splash.
		Run( "network off", "wait 7" );
		Assert.Equal( "Splash", Engine.SceneName );
		Assert.True( Shown( "NetErrorButton" ) );
		// Getting the network back does not move on by itself; only a click on the retry button
		// does.
		Run( "network on", "wait 1" );
		Assert.Equal( "Splash", Engine.SceneName );
		Run( "click NetErrorButton", "wait 1" );
		Assert.Equal( "Title", Engine.SceneName );
		Assert.False( Shown( "NetErrorButton" ) );
		Assert.Contains( "[sound] se SE17", Run( "wait 2", "click StartButton", "wait 1" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job25_SmallSceneScripts()
	{
		// The camera's orthographic size is 5.68 (to 4 places) both at start and after the splash.
		Assert.Equal( 5.68f, Camera.main.orthographicSize, 4 );
		Run( "wait 6" );
		Assert.Equal( 5.68f, Camera.main.orthographicSize, 4 );
		// Builds a button at run time that calls adtest, which writes screenshot.png into the
		// test's data folder.
		GameObject shot = new GameObject( "ShotButton" );
		shot.AddComponent<Image>();
		shot.AddComponent<Button>().onClick.AddListener( shot.AddComponent<LoadTestScript_SNS_BTN>().adtest );
		Run( "click ShotButton" );
		Assert.True( File.Exists( Path.Combine( DataDir, "screenshot.png" ) ) );
		// A ChangeMain component loads GameMain within a second, and the scene line is logged
		// exactly once, so the load is not started repeatedly.
		new GameObject( "ToMain" ).AddComponent<ChangeMain>();
		string o = Run( "wait 1" );
		Assert.Equal( "GameMain", Engine.SceneName );
		Assert.Single( Regex.Matches( o, @"\[scene\] GameMain" ) );
		// The law dialog's link button logs an open-URL line.
		Run( "wait 3", "click TutorialButton", "click TutorialButton", "click MenuOtherButton", "wait 1", "click OtherLawButton", "wait 1" );
		Assert.Contains( "[app] open URL https://www.sandgame.example/law.html", Run( "click LowURLButton" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job26_ScreenWipeFadesBetweenScenesAndTweensInterpolate()
	{
		// At 4.5 s the splash wipe is moving and open; by 5.2 s the title has its own ScreenWipe,
		// which is looked up again.
		Run( "wait 4.5" );
		ScreenWipe wipe = Get<ScreenWipe>( "ScreenWipe" );
		Assert.Equal( "Splash", Engine.SceneName );
		Assert.True( wipe.IsMove() && wipe.IsOpen() );
		Run( "wait 0.7" );
		Assert.Equal( "Title", Engine.SceneName );
		wipe = Get<ScreenWipe>( "ScreenWipe" );
		Assert.True( wipe.IsMove() && wipe.IsOpen() );
		Run( "wait 1.2" );
		// By 6.4 s the title's wipe has finished, so it is neither moving nor open.
		Assert.False( wipe.IsMove() || wipe.IsOpen() );
		// A 0.5 s move to white: at 0.25 s red is partway, and at 0.75 s green has reached exactly
		// 1.
		wipe.SetColor( Color.white, 0.5f );
		Run( "wait 0.25" );
		Assert.True( wipe.IsMove() );
		Assert.InRange( wipe.wipe_color.GetNowValue().r, 0.3f, 0.7f );
		Run( "wait 0.5" );
		Assert.Equal( 1f, wipe.wipe_color.GetNowValue().g );

		// With no curve given the move is linear, so halfway from (0,0) to (4,-2) is (2,-1).
		MoveVector2 v2 = new MoveVector2( new Vector2( 0, 0 ) );
		v2.MoveTo( new Vector2( 4, -2 ), 1f );
		v2.Update( 0.5f );
		Assert.Equal( new Vector2( 2, -1 ), v2.GetNowValue() );
		// Sin maps t to sin(t·π/2), so at t=0.5 the z value is 2·0.7071 ≈ 1.4142.
		MoveVector3 v3 = new MoveVector3( Vector3.zero, 0, Interpolate.GetFunc( Interpolate.KIND.Sin ) );
		v3.MoveTo( new Vector3( 0, 0, 2 ), 1f );
		v3.Update( 0.5f );
		Assert.Equal( 2 * Mathf.Sin( 0.25f * Mathf.PI ), v3.GetNowValue().z, 4 );
		// ParabolaR covers three quarters of the way at half time; Cos at 0.5 gives 1−0.7071 ≈
		// 0.2929.
		Assert.Equal( 0.75f, Interpolate.GetFunc( "ParabolaR" )( 0.5f ), 4 );
		Assert.Equal( 1f - Mathf.Cos( 0.25f * Mathf.PI ), Interpolate.GetFunc( Interpolate.KIND.Cos )( 0.5f ), 4 );
		ShakeVector2 shake = new ShakeVector2();
		// Sampled at 0.15 s and 0.30 s, the Y offset sits at −3 and then +3, the full amplitude
		// each time.
		shake.StartShake( ShakeVector2.TYPE.SHAKE_Y, 3f, 0.1f, 0f );
		for( int i = 0; i < 3; i++ ) shake.Update( 0.05f );
		Assert.Equal( -3f, shake.GetVector().y, 4 );
		for( int i = 0; i < 3; i++ ) shake.Update( 0.05f );
		Assert.Equal( 3f, shake.GetVector().y, 4 );
		Assert.Empty( Engine.Errors );
	}

	// ---- rules ------------------------------------------------------------------------------------------------------

	[Fact]
	public void NameEntry_TitleRefusesEmptyNameAndWaitsOnTheTitle()
	{
		// On the title an empty name is refused: no sound, the dialog stays and the scene is still
		// Title after 3 s.
		Run( "wait 6", "wait 2", "click StartButton", "wait 1" );
		Assert.Contains( "[sound] se SE11", Run( "type NameChangeInputField" ) );
		Assert.DoesNotContain( "[sound]", Run( "click NameChangeOKButton", "wait 3" ) );
		Assert.Equal( "Title", Engine.SceneName );
		Assert.True( Shown( "NameChangeCanvas" ) );
		Assert.Equal( "icon_okay_03", Get<Image>( "NameChangeOKButton" ).sprite.name );
		Run( "type NameChangeInputField Q", "click NameChangeOKButton", "wait 3" );
		Assert.Equal( "GameMain", Engine.SceneName );
		Assert.Equal( "砂町Q", Get<Text>( "CityNameText" ).text );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Tutorials_ItemGroupReturnsToItemWithCreditAndBrowseSkipsLockedGroups()
	{
		MainReady();
		// The first visit to the item menu opens the tutorial at Tuto006. Closing it on Tuto007
		// logs SE06, credits the price of item 10 to both credit labels and returns to the item
		// dialog.
		Run( "click MenuItemButton", "wait 1" );
		Assert.Equal( "Tuto006", Page() );
		Run( "click TutorialButton" );
		Assert.Equal( "Tuto007", Page() );
		string credit = One<ExecData>().GetItemParam( 10 ).price.ToString();
		Assert.Contains( "[sound] se SE06", Run( "click TutorialButton" ) );
		Assert.False( Shown( "TutorialCanvas" ) );
		Assert.Equal( credit, Get<Text>( "ItemVreditText" ).text );
		Assert.Equal( credit, Get<Text>( "CreditText" ).text );
		Assert.Equal( DialogController.DIALOGSTATE.STATE_ITEM, One<DialogController>().State );

		Run( "click MenuMainButton", "wait 1", "click MenuOtherButton", "wait 1" );
		One<GameData>().save_data.Whole.TutoStage = 1 | 16;   // groups 1 (pages 2-4), 2 (5) and 3 (6-7) locked
		Run( "click OtherTutorialButton" );
		// The fourth Page() is null once the last page closes, and a null joins as empty, which
		// leaves the trailing space in "Tuto000 Tuto001 Tuto008 ".
		string seen = Page();
		for( int i = 0; i < 3; i++ ) { Run( "click TutorialButton" ); seen += " " + Page(); }
		Assert.Equal( "Tuto000 Tuto001 Tuto008 ", seen );
		Assert.True( Shown( "OtherTutorialButton" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Sound_SeOffPlaysNothingAndMainBgmFamilyDoesNotRestart()
	{
		MainReady();
		// A restart logs exactly one bgm line, motif01, and BGM01 is current.
		string again = Restart();
		Assert.Single( Regex.Matches( again, @"\[sound\] bgm" ) );
		Assert.Contains( "[sound] bgm motif01", again );
		Assert.Equal( SoundManager.BGM.BGM01, One<SoundManager>().GetCurrentBGM() );
		Assert.Contains( "[sound] se SE04", Run( "wait 1", "tap TouchBox" ) );

		SoundManager sm = One<SoundManager>();
		AudioSource loop = sm.gameObject.GetComponentsInChildren<AudioSource>()[3];
		Assert.False( loop.mute );
		// This call changes neither the current BGM nor the volume of the music player.
		sm.PlayBgm( SoundManager.BGM.BGM03, 1f, 1f, true );
		Assert.Equal( SoundManager.BGM.BGM01, sm.GetCurrentBGM() );
		Assert.Equal( 1f, Bgm().volume );
		// After BGM02, BGM03 and then BGM01, the music player still holds motif03.
		sm.PlayBgm( SoundManager.BGM.BGM02 );
		sm.PlayBgm( SoundManager.BGM.BGM03 );
		sm.PlayBgm( SoundManager.BGM.BGM01 );
		Assert.Equal( "motif03", Bgm().clip.name );
		// Passing false as the last argument leaves the music player not looping.
		sm.PlayBgm( SoundManager.BGM.BGM03, 1f, 0f, false );
		Assert.False( Bgm().loop );

		// With SE on, the one-shot plays on slot 1; once SetSeState(false) is set, the same call
		// leaves the slot silent.
		sm.PlaySe_OneShot( SoundManager.SE_SLOT.DEMON, SoundManager.SE.Decide );
		AudioSource slot = sm.gameObject.GetComponentsInChildren<AudioSource>()[1];
		Assert.True( slot.isPlaying );
		One<GameData>().save_data.Option.SetSeState( false );
		sm.PlaySe_OneShot( SoundManager.SE_SLOT.DEMON, SoundManager.SE.Decide );
		Assert.False( slot.isPlaying );
		// With SE off, taps and menus log no effects, and the looping source at index 3 becomes
		// muted.
		Assert.DoesNotContain( "[sound] se", Run( "tap TouchBox", "tap TouchBox", "click MenuOtherButton", "wait 1", "click OtherLawButton" ) );
		Assert.True( loop.mute );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void NetworkLoss_TitleAndMainShowErrorAndStopUntilRetry()
	{
		// With the network lost on the title, Start plays nothing, shows the retry button and
		// opens no name dialog. This holds even after the network returns, until retry is clicked.
		Run( "wait 6", "wait 2", "network off" );
		Assert.DoesNotContain( "[sound]", Run( "click StartButton", "wait 1" ) );
		Assert.True( Shown( "NetErrorButton" ) );
		Assert.False( Shown( "NameChangeCanvas" ) );
		Run( "network on" );
		Assert.DoesNotContain( "[sound]", Run( "click StartButton", "wait 1" ) );
		Assert.False( Shown( "NameChangeCanvas" ) );
		Run( "click NetErrorButton", "wait 3" );
		Assert.Contains( "[sound] se SE17", Run( "click StartButton", "wait 1" ) );

		// The six seconds cover both the scene load and the tutorial's delay.
		Run( "type NameChangeInputField Net", "click NameChangeOKButton", "wait 6", "click TutorialButton", "click TutorialButton", "wait 1" );
		Assert.Contains( "[sound] se SE04", Run( "tap TouchBox" ) );
		// In the main scene a lost network shows the retry button within 0.1 s, and taps stay
		// silent even after the network comes back.
		Run( "network off", "wait 0.1" );
		Assert.True( Shown( "NetErrorButton" ) );
		Assert.DoesNotContain( "[sound] se SE04", Run( "tap TouchBox", "network on", "wait 0.1", "tap TouchBox" ) );
		// Retrying from the main scene returns to the title. The name is already saved, so Start
		// goes straight into the main scene with SE01.
		Run( "click NetErrorButton", "wait 3" );
		Assert.Equal( "Title", Engine.SceneName );
		Assert.Contains( "[sound] se SE01", Run( "click StartButton", "wait 3" ) );
		Assert.Equal( "GameMain", Engine.SceneName );
		Assert.Equal( "砂町Net", Get<Text>( "CityNameText" ).text );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Tweens_RetargetFromCurrentValuePauseHoldsAndShakeStopsAtOrigin()
	{
		// Parabola at half time covers a quarter of the distance: 2 + 8·0.25 = 4.
		MoveFloat f = new MoveFloat( 2f );
		f.MoveTo( 10f, 1f, Interpolate.Parabola );
		f.Update( 0.5f );
		Assert.Equal( 4f, f.GetNowValue(), 4 );
		// While paused, Update still returns true and the value holds at 4.
		f.SetPause( true );
		Assert.True( f.Update( 0.5f ) );
		Assert.Equal( 4f, f.GetNowValue(), 4 );
		f.SetPause( false );
		// The retarget starts from the current 4 and keeps the Parabola curve when none is given:
		// 4 + (0−4)·0.25 = 3.
		f.MoveTo( 0f, 1f );
		f.Update( 0.5f );
		Assert.Equal( 3f, f.GetNowValue(), 4 );
		// The update that reaches the end still returns true; after it IsMove is false, Update
		// returns false and the value is exactly 0.
		Assert.True( f.Update( 0.5f ) );
		Assert.False( f.IsMove() || f.Update( 0.5f ) );
		Assert.Equal( 0f, f.GetNowValue() );
		MoveColor c = new MoveColor( Color.black );
		// A zero duration jumps straight to the target, with no move left.
		c.MoveTo( Color.white, 0f );
		Assert.False( c.IsMove() );
		Assert.Equal( 1f, c.GetNowValue().r );

		ShakeVector2 shake = new ShakeVector2();
		// Six 0.05 s steps (0.3 s) still shake at +2. At 0.35 s shaking has stopped but x is still
		// 2, at 0.4 s it is 1, and at 0.45 s it rests at zero.
		shake.StartShake( ShakeVector2.TYPE.SHAKE_X, 2f, 0.1f, 0.32f );
		for( int i = 0; i < 6; i++ ) shake.Update( 0.05f );
		Assert.True( shake.IsShake() );
		Assert.Equal( 2f, shake.GetVector().x, 4 );
		shake.Update( 0.05f );
		Assert.False( shake.IsShake() );
		Assert.Equal( 2f, shake.GetVector().x, 4 );
		shake.Update( 0.05f );
		Assert.Equal( 1f, shake.GetVector().x, 4 );
		shake.Update( 0.05f );
		Assert.Equal( Vector2.zero, shake.GetVector() );
		// A zero third argument starts no shake.
		shake.StartShake( ShakeVector2.TYPE.SHAKE_X, 2f, 0f, 0f );
		Assert.False( shake.IsShake() );
	}
}
