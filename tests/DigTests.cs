/*
 * Drives the sand-digging game end to end through the World base class. Each test starts either
 * with NewGame, after which it clicks through the tutorial itself, or with Play, which marks the
 * tutorial stage, records collected relic kinds and runs an optional setup in the save, then
 * restarts on it. Steps go through Run scripts such as tap, click, scroll, wait and pause. Results
 * are read from the sound cues in Run's output (se SExx), the clone objects that exist or are
 * shown, UI texts and sprite names, and the components' own fields. Random critical digs are
 * handled by checking which sound played and expecting the matching outcome. Every test ends by
 * asserting Engine.Errors is empty, which also catches exceptions thrown inside UI event
 * listeners.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DigTests : World
{
	/// <summary>A new game whose tutorials are seen, with the given kinds collected, started again on that save.</summary>
	void Play( Action setup, params int[] kinds )
	{
		NewGame();
		GameData gd = One<GameData>();
		gd.save_data.Whole.TutoStage = 31;
		// Kinds may repeat, since each entry is one relic found. Play(null, 3, 3, 40) gathers kind
		// 3 twice: GatherNum shows 2, while the kind counters count it once.
		foreach( int k in kinds ) gd.save_data.Collection.Add( k );
		// Setup runs after the stage and kinds are set and before Save, so what it changes, such
		// as BonusScoopReplaceTime, is part of the save the restart begins from.
		if( setup != null ) setup();
		gd.Save( true );
		Restart();
		Run( "wait 1" );	// the screen wipe ends
	}

	/// <summary>Digs the sand (flicking the glass ball out whenever it chokes the hole) until done.</summary>
	string DigUntil( Func<bool> done )
	{
		string o = "";
		// The cap of 500 taps turns a dig that never finishes into a failure of the assert below
		// rather than an endless loop.
		for( int i = 0; i < 500 && !done(); i++ )
			o += One<GlassBall>().choke ? Run( "tap GlassBall", "wait 0.5" ) : Run( "tap TouchBox" );
		Assert.True( done() );
		return o;
	}

	static ExcavationObj Relic() { return Get<ExcavationObj>( "ExcavationPrefab(Clone)" ); }
	static int Count( string name ) { return Host.Objects( true ).Count( g => g.name == name ); }
	static float Dist( Component c ) { return c.transform.position.magnitude; }	// the sand hole is at the origin

	[Fact]
	public void Job04_TappingSandDigsWithSoundAndEffectsAndSpeedsBallRelicAndSand()
	{
		NewGame();
		// NewGame keeps the tutorial, so its two pages are clicked through before the first dig.
		Run( "wait 3", "click TutorialButton", "click TutorialButton", "wait 1" );
		GlassBall ball = One<GlassBall>();
		ExcavationObj relic = Relic();
		Material sand = GameObject.Find( "Sand" ).GetComponent<Renderer>().materials[0];
		float b0 = ball.ArrivalTimeProgress, r0 = relic.ArrivalTimeProgress;
		string o = Run( "tap TouchBox" );
		float s1 = sand.mainTextureOffset.y;
		Run( "wait 0.03" );
		// Whether a dig is critical is random, so the test reads it from the sound: exactly one of
		// SE08 (critical) or SE03 (normal) must play.
		bool crit = o.Contains( "se SE08" );
		Assert.NotEqual( crit, o.Contains( "se SE03" ) );
		Assert.Contains( "se SE04", o );
		// A normal dig takes 1 s off the ball's and the relic's way, a critical one 4 s (two frames also passed).
		float dx = crit ? 4f : 1f;
		Assert.Equal( b0 + dx + 2 / 30f, ball.ArrivalTimeProgress, 0.005f );
		Assert.Equal( r0 + dx + 2 / 30f, relic.ArrivalTimeProgress, 0.005f );
		Assert.True( sand.mainTextureOffset.y - s1 >= 0.000125f * 3.9f );	// the sand runs at least 4 times faster
		Assert.Equal( 1, Count( "Effect_tap_01(Clone)" ) );
		Assert.Equal( 1, Count( crit ? "Effect_tap_03(Clone)" : "Effect_tap_02(Clone)" ) );
		GameObject[] dust = Host.Objects( true ).Where( g => g.name == ( crit ? "effect_critical_dust_01(Clone)" : "effect_normal_dust_01(Clone)" ) ).ToArray();
		// Each dig leaves two or three dust clones of the kind that matches the dig, each scaled
		// between 0.8 and 1.5.
		Assert.InRange( dust.Length, 2, 3 );
		Assert.All( dust, d => Assert.InRange( d.transform.localScale.x, 0.8f, 1.5f ) );
		// The dust_02 and dust_03 effects belong to running scoop items (see the ExecData test),
		// so a plain dig makes none.
		Assert.Equal( 0, Host.Objects( true ).Count( g => g.name.Contains( "dust_02" ) || g.name.Contains( "dust_03" ) ) );
		Run( "wait 1" );
		// One second later every tap effect and dust clone is gone.
		Assert.DoesNotContain( Host.Objects( true ), g => g.name.StartsWith( "Effect_tap" ) || g.name.Contains( "_dust_" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job05_GlassBallChokesHoleBlocksDigsAndSlowsRelicsUntilFlickedOut()
	{
		Play( null );
		GlassBall ball = One<GlassBall>();
		ExcavationObj relic = Relic();
		// Pushes the relic's arrival 600 s back so it is still on its way through the minute-plus
		// of waiting below.
		relic.ArrivalTimeTotal += 600;	// a relic still far off
		float d0 = Dist( ball );
		string o = Run( "wait 25" );
		Assert.True( Dist( ball ) < d0 );
		Assert.DoesNotContain( "se SE09", o );
		Assert.False( Shown( "IconRepel(Clone)" ) );
		// With no kind collected the ball takes a minute to reach the hole.
		o = Run( "wait 35", "wait 3" );
		Assert.Contains( "se SE09", o );
		Assert.True( Dist( ball ) < 0.01f );
		Assert.Equal( 0, Count( "effect_sandhole_01(Clone)" ) );
		string[] icon = new string[4];
		// Samples the repel icon four times, 0.5 s apart; the assert only requires that both
		// frames appear and no other.
		for( int i = 0; i < 4; i++, Run( "wait 0.5" ) ) icon[i] = GameObject.Find( "IconRepel(Clone)" ).GetComponent<SpriteRenderer>().sprite.name;
		Assert.Equal( new[] { "icon_repel_01", "icon_repel_02" }, icon.Distinct().OrderBy( s => s ) );
		// The relic moves at 1/6 of its pace, and digging is refused.
		float p = relic.ArrivalTimeProgress;
		Run( "wait 3" );
		// Three seconds at 1/6 pace: 3 / 6 = 0.5 s of progress.
		Assert.Equal( p + 0.5f, relic.ArrivalTimeProgress, 0.005f );
		o = Run( "tap TouchBox" );
		Assert.Contains( "se SE13", o );
		Assert.DoesNotContain( "se SE03", o );
		Assert.DoesNotContain( "se SE04", o );
		// The refused tap still lets one frame pass: 1/30 s at 1/6 pace is 1/180 s.
		Assert.Equal( p + 0.5f + 1 / 180f, relic.ArrivalTimeProgress, 0.005f );
		o = Run( "tap GlassBall" );
		Assert.Contains( "se SE05", o );
		Assert.True( Shown( "effect_glass_tap_01(Clone)" ) );
		Run( "wait 1" );
		Assert.False( Shown( "IconRepel(Clone)" ) );
		Assert.False( ball.choke );
		// Once flicked, the ball is more than 5 units out and the relic is no longer slowed.
		Assert.True( Dist( ball ) > 5f );
		p = relic.ArrivalTimeProgress;
		Assert.Contains( "se SE04", Run( "tap TouchBox" ) );
		// A dig now counts fully: 1 s normal or 4 s critical, plus frame time, hence the range 1
		// to 4.1.
		Assert.InRange( relic.ArrivalTimeProgress - p, 1f, 4.1f );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job06_RelicDriftsToHoleArrivesAndTapOpensNoteAndCollectsIt()
	{
		Play( null );
		ExcavationObj relic = Relic();
		int k = relic.ExcavationKind;
		// A starting relic is one of kinds 0 to 4, so its sprite names can be built by appending
		// the single digit k.
		Assert.InRange( k, 0, 4 );
		Assert.Equal( "relic_00_00" + k, relic.GetComponent<SpriteRenderer>().sprite.name );
		SpriteRenderer buried = relic.transform.FindChild( "BuriedImage" ).GetComponent<SpriteRenderer>();
		Assert.Equal( "relic_01_00" + k, buried.sprite.name );
		GameObject drop = GameObject.Find( "Timegage_Drop(Clone)" );
		Assert.Equal( "Timegage_Drops", drop.transform.parent.name );
		Assert.Equal( "timegage_drop_01", drop.GetComponent<Image>().sprite.name );
		// Baselines: the relic's distance from the hole and the x of its gauge drop, which slides
		// left as the relic comes in.
		float d0 = Dist( relic ), x0 = drop.transform.localPosition.x;
		Run( "wait 5" );
		Assert.True( Dist( relic ) < d0 );
		Assert.True( drop.transform.localPosition.x < x0 );
		// After the relic leaves move mode, 0.1 s more lets its arrival sound and effects show.
		string o = DigUntil( () => relic.mode != ExcavationObj.ITEMMODE_MOVE ) + Run( "wait 0.1" );
		Assert.Contains( "se SE12", o );
		// An arrived relic rests about 1 unit from the hole, fully uncovered (buried image alpha
		// 0), with its drop at x = -153.
		Assert.InRange( Dist( relic ), 0.99f, 1.01f );
		Assert.Equal( 0f, buried.color.a );
		Assert.True( Shown( "effect_discover_01(Clone)" ) );
		Assert.Equal( -153f, drop.transform.localPosition.x, 2 );
		o = Run( "tap ExcavationPrefab(Clone)", "wait 1" );
		Assert.Contains( "se SE06", o );
		Assert.DoesNotContain( "se SE04", o );
		Assert.Equal( "00" + k, Txt( "KindNoText" ) );
		Assert.Equal( "拾い物No.00" + k, Txt( "ObjName" ) );
		Assert.Equal( "1", Txt( "GatherNum" ) );
		Assert.Equal( "まだ解説はありません。", Txt( "ExcavationText" ) );
		Assert.Equal( "relic_00_00" + k, Sprite( "ObjImage" ) );
		Assert.True( Shown( "ObjBase_Rare01" ) && !Shown( "ObjBase_Rare02" ) );
		// A nonzero y scale means the New marker is visible for a first find; Job12 shows it drops
		// to 0 once seen.
		Assert.NotEqual( 0f, GameObject.Find( "New" ).transform.localScale.y );
		Assert.Equal( "ObjImage", GameObject.Find( "effect_discover_02(Clone)" ).transform.parent.name );
		o = Run( "click ExcavationOK_Btn", "wait 1.5" );
		Assert.Contains( "se SE01", o );
		Assert.False( Shown( "ExcavationNote" ) );
		// DropNumText counts kinds: one kind after this first pickup.
		Assert.Equal( "1", Txt( "DropNumText" ) );
		Assert.True( Shown( "PlusOneCollection" ) );
		// The picked relic and its drop are gone; a new one comes from afar.
		Assert.Equal( 1, Count( "ExcavationPrefab(Clone)" ) );
		Assert.Equal( 1, Count( "Timegage_Drop(Clone)" ) );
		Assert.True( Dist( Relic() ) > 5f );
		Run( "wait 6" );
		Assert.False( Shown( "PlusOneCollection" ) );
		// Pausing before Restart lets the count be checked after a fresh start on the saved data.
		Run( "pause" );
		Restart();
		Assert.Equal( "1", Txt( "DropNumText" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job07_BonusScoopComesEvery15MinutesOnceFiveKindsAreCollected()
	{
		// Kinds 0 to 4 make five, enough for the bonus scoop, and the bonus timer is saved at 880
		// s.
		Play( () => One<GameController>().BonusScoopReplaceTime = 880, 0, 1, 2, 3, 4 );
		int i = 0;
		for( ; i < 60 && !Shown( "BonusScoopPrefab(Clone)" ); i++ ) Run( "wait 0.5" );
		Assert.InRange( i * 0.5f, 19.5f, 20.5f );	// the saved timer goes on from 880 s to 900 s
		Assert.Equal( Count( "ExcavationPrefab(Clone)" ), Count( "Timegage_Drop(Clone)" ) );	// no gauge drop for it
		Run( "wait 15" );
		Assert.Contains( "se SE10", Run( "tap BonusScoopPrefab(Clone)" ) );
		Run( "wait 2" );
		Assert.False( Shown( "BonusScoopPrefab(Clone)" ) );
		Assert.True( Shown( "ItemUsePanel" ) );
		// TimeText is minutes:seconds with the minutes padded by a space; the pattern allows 13 to
		// 15 s left on the bonus scoop.
		Assert.Matches( "^ 0:1[3-5]$", Txt( "TimeText" ) );
		string o = Run( "tap TouchBox" );
		// Digging with a scoop running plays SE14, or SE15 when critical, instead of the plain dig
		// sounds.
		Assert.True( o.Contains( "se SE14" ) || o.Contains( "se SE15" ) );
		Assert.True( Count( "effect_normal_dust_03(Clone)" ) + Count( "effect_critical_dust_03(Clone)" ) >= 2 );
		// 860 s later there is no bonus yet, and 25 s more brings the next one; the two waits
		// bracket the 15-minute cycle.
		Run( "wait 860" );
		Assert.False( Shown( "BonusScoopPrefab(Clone)" ) );
		Run( "wait 25" );
		Assert.True( Shown( "BonusScoopPrefab(Clone)" ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void Job12_CollectionGridShowsFoundRelicsOpensTheirNotesAndScrollSounds()
	{
		Play( null, 3, 3, 40 );
		Run( "click MenuOtherButton", "wait 1" );
		Assert.Contains( "se SE16", Run( "scroll OtherScrollbar 0.3" ) );
		Assert.DoesNotContain( "se SE16", Run( "scroll OtherScrollbar 0.5" ) );	// at most one every 0.22 s
		Run( "wait 0.3" );
		Assert.DoesNotContain( "se SE16", Run( "scroll OtherScrollbar 0.5002" ) );	// a jitter
		Assert.Contains( "se SE16", Run( "scroll OtherScrollbar 0.7" ) );
		Run( "click OtherCollectionButton", "wait 1" );
		// Kinds 3 and 40 make 2 of 50; the repeat of 3 does not count twice.
		Assert.Equal( "2/50", Txt( "CollectionNumText" ) );
		GameObject[] rows = Host.Objects( true ).Where( g => g.name == "CollectionDataLIne(Clone)" ).ToArray();
		// 50 / 3 rounds up to 17 rows. 16 full rows hold relics 0 to 47, and row 17 holds only 48
		// and 49, so its right cell is hidden.
		Assert.Equal( 17, rows.Length );	// 50 relics, three a row
		Assert.False( rows[16].transform.FindChild( "RightImageBase" ).gameObject.activeSelf );
		// cell(r, side) is row r's Left, Center or Right base, holding relic 3r, 3r+1 or 3r+2. Row
		// 1 Left is relic 3, row 1 Center relic 4, row 13 Center relic 40.
		Func<int, string, Transform> cell = ( r, side ) => rows[r].transform.FindChild( side + "ImageBase" );
		Assert.Equal( "relic_iconbase_01", cell( 1, "Left" ).GetComponent<Image>().sprite.name );	// relic 3
		Assert.Equal( "relic_00_003", cell( 1, "Left" ).FindChild( "LeftImage" ).GetComponent<Image>().sprite.name );
		Assert.Equal( "collection_undiscover_01", cell( 1, "Center" ).GetComponent<Image>().sprite.name );	// relic 4
		Assert.False( cell( 1, "Center" ).FindChild( "CenterImage" ).gameObject.activeSelf );
		Assert.Equal( "relic_iconbase_03", cell( 13, "Center" ).GetComponent<Image>().sprite.name );	// relic 40, rarity 4
		string o = Run( "click CollectionButton#1" );	// relic 0, not found yet
		// SE11 marks a refused open of an unfound relic, and no note appears; #4 opens relic 3
		// with SE17.
		Assert.Contains( "se SE11", o );
		Assert.False( Shown( "ExcavationNote" ) );
		o = Run( "click CollectionButton#4" );
		Assert.Contains( "se SE17", o );
		Assert.Equal( "003", Txt( "KindNoText" ) );
		// 2 because kind 3 was collected twice.
		Assert.Equal( "2", Txt( "GatherNum" ) );
		Assert.NotEqual( 0f, GameObject.Find( "New" ).transform.localScale.y );
		Run( "click ExcavationOK_Btn", "wait 1" );
		Assert.False( Shown( "ExcavationNote" ) );
		// Viewing a note leaves the kind count as it was.
		Assert.Equal( "2/50", Txt( "CollectionNumText" ) );
		Run( "click CollectionButton#4" );
		Assert.Equal( 0f, GameObject.Find( "New" ).transform.localScale.y );	// seen once, no longer new
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void ExecData_TapSecondsFollowScoopKindGlassBallTimeFollowsKindsAndSnsTextOutOfRangeIsEmpty()
	{
		Play( null, 0, 1, 2, 3, 4 );
		GameController gc = One<GameController>();
		GlassBall ball = One<GlassBall>();
		// Any scoop running: a dig takes 2 s off (6 s critical) with the item sounds; the gold scoop's slot 2 has its own dust.
		foreach( int slot in new[] { 0, 1, 2 } )
		{
			// Sixty seconds put on one scoop slot at a time; it is set back to 0 after the tap so
			// that only this slot runs.
			gc.ScoopItemCount[slot] = 60f;
			float b0 = ball.ArrivalTimeProgress;
			string o = Run( "tap TouchBox" );
			bool crit = o.Contains( "se SE15" );
			Assert.NotEqual( crit, o.Contains( "se SE14" ) );
			// One frame (1/30 s) passes with the tap.
			Assert.Equal( b0 + ( crit ? 6f : 2f ) + 1 / 30f, ball.ArrivalTimeProgress, 0.005f );
			string dust = slot == 2 ? "dust_03" : "dust_02";
			Assert.InRange( Host.Objects( true ).Count( g => g.name.Contains( dust ) ), 2, 3 );
			gc.ScoopItemCount[slot] = 0f;
			// The wait clears this slot's dust before the next slot is counted.
			Run( "wait 1" );
		}
		// With five kinds collected the next ball comes in 2, 3, 10 or 15 minutes.
		DigUntil( () => ball.choke );
		// The flick starts the ball's next trip, whose ArrivalTimeTotal is then checked.
		Run( "tap GlassBall", "wait 0.5" );
		Assert.Contains( ball.ArrivalTimeTotal, new[] { 120f, 180f, 600f, 900f } );
		ExecData ed = One<ExecData>();
		// Index 2 and -1 both fall outside the texts and give empty strings.
		Assert.Equal( "", ed.GetSnsText( 2 ) );
		Assert.Equal( "", ed.GetSnsText( -1 ) );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void ExcavationData_RareSlotOpensAtThreeKindsAndBonusNeedsFiveAndTopsUpRunningScoop()
	{
		// Two kinds, with the bonus timer 5 s short of 900.
		Play( () => One<GameController>().BonusScoopReplaceTime = 895, 0, 1 );
		GameData gd = One<GameData>();
		Run( "wait 1" );
		Assert.Equal( 1, Count( "ExcavationPrefab(Clone)" ) );	// no rare before three kinds
		gd.save_data.Collection.Add( 2 );
		// Adding a third kind spawns the rare slot within 0.1 s.
		Run( "wait 0.1" );
		Assert.Equal( 2, Count( "ExcavationPrefab(Clone)" ) );
		// Slot 1 of ExcavationObject is the rare relic, one of kinds 32 to 34, and it brings its
		// own gauge drop sprite.
		Assert.InRange( One<GameController>().ExcavationObject[1].GetComponent<ExcavationObj>().ExcavationKind, 32, 34 );
		Assert.Contains( "timegage_drop_04", Host.Look( "Timegage_Drops" ) );
		gd.save_data.Collection.Add( 3 );
		Run( "wait 16" );
		Assert.False( Shown( "BonusScoopPrefab(Clone)" ) );	// four kinds: the bonus timer stands still
		gd.save_data.Collection.Add( 4 );
		int i = 0;
		for( ; i < 40 && !Shown( "BonusScoopPrefab(Clone)" ); i++ ) Run( "wait 0.5" );
		// i counts half-seconds, so the bonus shows between 4.5 and 15.5 s after the fifth kind is
		// added.
		Assert.InRange( i, 9, 31 );
		// Picked up while the silver scoop runs, the bonus tops it up instead of starting its own.
		One<GameController>().ScoopItemCount[0] = 60f;
		Run( "wait 15" );
		Assert.Contains( "se SE10", Run( "tap BonusScoopPrefab(Clone)", "wait 2.5" ) );
		Assert.Equal( " 0:59", Txt( "TimeText" ) );	// 45 s + 15.6 s; timers stand while the item effect plays
		// Scoop slot 2 stays at 0: the bonus started no timer of its own.
		Assert.Equal( 0f, One<GameController>().ScoopItemCount[2] );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void ExcavationObj_ArrivalByTimeOutGodScoopAndWhileAwayLooksTheSame()
	{
		Play( null );
		// Shared checks for an arrived relic. It then opens and closes its note, which removes the
		// relic so the next one comes.
		Action<ExcavationObj> atRest = r =>
		{
			Assert.Equal( ExcavationObj.ITEMMODE_STOP, r.mode );
			Assert.InRange( Dist( r ), 0.99f, 1.01f );
			Assert.Equal( 0f, r.transform.FindChild( "BuriedImage" ).GetComponent<SpriteRenderer>().color.a );
			Assert.False( r.transform.FindChild( "HollCollision" ).gameObject.activeSelf );
			Assert.True( Shown( "effect_discover_01(Clone)" ) );
			Assert.Contains( "Timegage_Drop(Clone)", Host.Look( "Timegage_Drops" ) );
			Assert.Contains( "se SE06", Run( "tap ExcavationPrefab(Clone)", "wait 0.5" ) );
			Assert.Equal( "00" + r.ExcavationKind, Txt( "KindNoText" ) );
			Run( "click ExcavationOK_Btn", "wait 1.5" );
		};
		ExcavationObj relic = Relic();
		Assert.Contains( "se SE12", DigUntil( () => relic.mode != ExcavationObj.ITEMMODE_MOVE ) );
		atRest( relic );
		relic = Relic();
		relic.ArrivalTimeTotal = 0f;	// as the god scoop sets it
		Assert.Contains( "se SE12", Run( "wait 0.1" ) );
		atRest( relic );
		// Ten seconds short of the hole, then two minutes away: it waits at the hole on the next start.
		relic = Relic();
		// Digs until less than 10 s of the relic's way remains, so two minutes away covers the
		// rest.
		DigUntil( () => relic.ArrivalTimeTotal - relic.ArrivalTimeProgress < 10f );
		Run( "pause" );
		// Saves savetime as 120 s ago, in DateTime.ToBinary form, before Restart, so the game
		// starts as if two minutes had passed.
		PlayerPrefs.SetString( "savetime", DateTime.Now.AddSeconds( -120 ).ToBinary().ToString() );
		PlayerPrefs.Save();
		Restart();
		atRest( Relic() );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void CollectionCounters_ShowKindsOutOf50AndDropBadgeSwitchesAt50()
	{
		// 0 to 48 plus repeats of 0 and 7: 51 entries but 49 kinds.
		Play( null, Enumerable.Range( 0, 49 ).Concat( new[] { 0, 7 } ).ToArray() );
		Assert.Equal( "49", Txt( "DropNumText" ) );	// kinds, not relics
		Assert.True( Shown( "DropImage" ) && !Shown( "DropImage050" ) && !Shown( "DropImage100" ) );
		Run( "click MenuOtherButton", "wait 1", "click OtherCollectionButton", "wait 1" );
		Assert.Equal( "49/50", Txt( "CollectionNumText" ) );
		// Adding kind 49 completes all 50.
		One<GameData>().save_data.Collection.Add( 49 );
		Run( "wait 0.1" );
		Assert.Equal( "50/50", Txt( "CollectionNumText" ) );
		Assert.Equal( "50", Txt( "DropNumText" ) );
		// With 50 relics in the game the 100 badge never shows.
		Assert.True( !Shown( "DropImage" ) && Shown( "DropImage050" ) && !Shown( "DropImage100" ) );
		Assert.Empty( Engine.Errors );
	}
}
