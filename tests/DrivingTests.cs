/*
 * Checks the driving-course triggers by sending trigger and collision messages from a player car
 * into small courses. The triggers cover arrows, cones, lane lights, the three-lane switch, the
 * sign switch, speed checks, stop signs, out-of-bounds, reversing and crashes. Player, Lamps,
 * Switch and LaneCourse fill the static fields car, g, T, lanes and line, which Enter, Round and
 * the assertions read, so each test builds its course before sending anything. Statics held by the
 * course scripts, such as Lights counts, RaceTimer tallies and the CarMain input flags, are reset
 * at the start of a test or restored by Safe.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests
{
	static GameObject car;
	static GameObject[] g;
	static ThreeLaneSwitchTrigger[] T;
	static LaneTrigger[] lanes;
	static StopSignLevelReset line;

	/// <summary>
	/// A bare object named o, used for lamps, menus and signs.
	/// </summary>
	static GameObject M() { return Scene.Make("o"); }

	static T On<T>(string tag = "Untagged", Action<T> set = null) where T : Component
	{
		// The object is named after the component type and is activated only after set has run.
		GameObject o = Scene.Make(typeof(T).Name, tag);
		T c = o.Add(set);
		o.active = true;
		return c;
	}

	static GameObject Player()
	{
		car = Scene.Make("Car", "Player");
		car.Add<Rigidbody>();
		return car;
	}

	/// <summary>
	/// Every trigger is entered from the car's collider, so Player must run first.
	/// </summary>
	static void Enter(Component c) { c.SendMessage("OnTriggerEnter", Scene.Hit(car)); }

	static string Said(InstructorSounds i)
	{
		// A 0.02 s frame lets a queued line start before the clip is read; null means no clip has
		// been picked.
		EngineLoop.RunFrame(0.02f);
		return i.audio.clip ? i.audio.clip.name : null;
	}

	static PopUpWrongMessage Warn()
	{
		UILabel l = On<UILabel>();
		// The pop-up object is the label's own object, so its active state and its text are read
		// from one place.
		return On<PopUpWrongMessage>(set: w => { w.PopUp = l.gameObject; w.Message = l; w.ShowTime = 0.5f; });
	}

	static UILabel Sheet(ScoreSheet.ScoreSheetStats t)
	{
		UILabel l = On<UILabel>();
		// A score sheet with one output line for stat t, which Shown reads back through the
		// ScoreSheet singleton.
		On<ScoreSheet>(set: s => s.scoreSheetAttributes = new[] { new ScoreSheet.ScoreSheetAttr { outPut = l, Text = "", Type = t } });
		return l;
	}

	static string Shown(UILabel l)
	{
		ScoreSheet.Instance().DoDisplay();
		return l.text;
	}

	static void Lamps(int n)
	{
		// Lamps are plain objects whose active state is the lit state the tests read.
		g = new GameObject[n];
		for (int k = 0; k < n; k++) g[k] = M();
	}

	[Fact]
	public void Arrows_HitArrowScoredAndMissedArrowsVoiced()
	{
		Scene.Fresh();
		On<FadeStage>();
		UILabel l = Sheet(ScoreSheet.ScoreSheetStats.Arrows);
		InstructorSounds i = Scene.Instructor(v => v.missedArrows.Add(Scene.Clip("arrows")));
		GameObject group = M();
		GameObject[] a = new GameObject[4];
		// Four Arrow-tagged children of group, which EnableArrows receives as its arrows.
		for (int n = 0; n < 4; n++) (a[n] = Scene.Make("A", "Arrow", group)).Add<Renderer>();
		Texture tex = new Texture();
		Player().Add<ArrowCounter>(c => c.ReplacementArrow = tex);
		car.active = true;
		ArrowTiggers miss = On<ArrowTiggers>(set: t => t.arrows.AddRange(a));
		Enter(On<EnableArrows>(set: e => e.arrows = group));
		EngineLoop.RunFrame(0.02f);
		// a[0] is hit before the miss trigger, and the trigger then voices the missed-arrows line.
		car.SendMessage("OnTriggerEnter", Scene.Hit(a[0]));
		Enter(miss);
		Assert.Equal("arrows", Said(i));
		car.SendMessage("OnTriggerEnter", Scene.Hit(a[1]));
		Enter(miss);
		// With two arrows hit and two missed, the missed count is 2 and the sheet reads 2 out of
		// 4. The hit arrow's texture has become ReplacementArrow.
		Assert.Equal(2u, ArrowCounter.GetArrowsMissed());
		Assert.Same(tex, a[1].renderer.material.mainTexture);
		Assert.Equal("2 out of 4", Shown(l));
		// Reloading and adding a fresh ArrowCounter sets the static missed count back to 0.
		Application.LoadLevel(Application.loadedLevelName);
		EngineLoop.RunFrame(0f);
		Scene.Activate(Player().Add<ArrowCounter>().gameObject);
		Assert.Equal(0u, ArrowCounter.GetArrowsMissed());
	}

	[Fact]
	public void Arrows_TotalOverLapsWithOffset_IgnoredDuringFade()
	{
		Scene.Fresh();
		FadeStage f = On<FadeStage>();
		UILabel l = Sheet(ScoreSheet.ScoreSheetStats.Arrows);
		On<LapRecognition>(set: r => r.text1 = r.text2 = On<GUIText>());
		GameObject a = On<Renderer>("Arrow").gameObject;
		On<Renderer>("Arrow");
		Player().Add<ArrowCounter>(c => c.ArrowOffset = 3);
		car.active = true;
		EngineLoop.RunFrame(0.02f);
		// A hit during the half fade is not counted. After 1.1 s the same arrow counts, against a
		// total of 7.
		f.FadeHalfIn();
		car.SendMessage("OnTriggerEnter", Scene.Hit(a));
		Assert.Equal("0 out of 7", Shown(l));
		EngineLoop.Run(1.1f);
		car.SendMessage("OnTriggerEnter", Scene.Hit(a));
		Assert.Equal("1 out of 7", Shown(l));
	}

	[Fact]
	public void Cones_EachConeCountedOnce()
	{
		Scene.Fresh();
		On<FadeStage>();
		On<ScoreSheet>();
		InstructorSounds i = Scene.Instructor(v => v.coneHitInstructorAudio.Add(Scene.Clip("cone")));
		Player().Add<CollisionCounter>(c => c.ObjectTag = "Cone");
		car.active = true;
		GameObject c1 = On<ConeHasBeenHit>("Cone").gameObject, c2 = On<ConeHasBeenHit>("Cone").gameObject;
		EngineLoop.RunFrame(0.02f);
		// c1 is hit twice and c2 once, and each cone counts once, so both CollisionCounter and the
		// score sheet read 2.
		foreach (GameObject c in new[] { c1, c1, c2 }) car.SendMessage("OnCollisionEnter", new Collision(Scene.Hit(c), Vector3.zero));
		Assert.Equal(2u, CollisionCounter.GetCount());
		Assert.Equal(2, ScoreSheet.Instance().GetConeHit());
		Assert.Equal("cone", Said(i));
	}

	[Fact]
	public void Cones_IgnoredDuringFade_FailMenuAtLimit()
	{
		Scene.Fresh();
		FadeStage f = On<FadeStage>();
		Scene.Instructor();
		GameObject menu = M();
		Player().Add<CollisionCounter>(c => { c.ObjectTag = "Cone"; c.CanFail = true; c.FailMenu = menu; c.NumHitsAllowed = 2; });
		car.active = true;
		ConeHasBeenHit c1 = On<ConeHasBeenHit>("Cone"), c2 = On<ConeHasBeenHit>("Cone");
		EngineLoop.RunFrame(0.02f);
		// The first hit falls inside the half fade and leaves c1 unmarked.
		f.FadeHalfIn();
		car.SendMessage("OnCollisionEnter", new Collision(Scene.Hit(c1.gameObject), Vector3.zero));
		Assert.False(c1.HasBeenHit);
		EngineLoop.Run(1.1f);
		// With 2 hits allowed, hitting c1 after the fade does not fail. Hitting c2 brings up the
		// menu and sets timeScale to 0.
		car.SendMessage("OnCollisionEnter", new Collision(Scene.Hit(c1.gameObject), Vector3.zero));
		Assert.False(menu.active);
		car.SendMessage("OnCollisionEnter", new Collision(Scene.Hit(c2.gameObject), Vector3.zero));
		Assert.True(menu.active);
		Assert.Equal(0f, Time.timeScale);
	}

	static Lights LaneCourse()
	{
		// HasStopped and LastCorrectVal are static, so they are cleared for every course.
		StopSignLevelReset.HasStopped = false;
		Lights.LastCorrectVal = 0;
		// g[0..2] are the green lamps, g[3..5] the red ones, and g[6] and g[7] the end lights at
		// the stop line.
		Lamps(8);
		Player().active = true;
		lanes = new LaneTrigger[3];
		for (int n = 0; n < 3; n++) lanes[n] = On<LaneTrigger>(set: t => t.type = (Lights.HitType)(n + 1));
		line = On<StopSignLevelReset>(set: s => { s.Car = car.rigidbody; s.endLightGreen = g[6]; s.endLightRed = g[7]; });
		// Two correct rounds complete the lights.
		return On<Lights>(set: l => { l.greenLightOne = g[0]; l.greenLightTwo = g[1]; l.greenLightThree = g[2]; l.redLightOne = g[3]; l.redLightTwo = g[4]; l.redLightThree = g[5]; l.NumberOfCorrectRounds = 2; });
	}

	// A round: through the lights, into the lanes at these offsets from the lit one, then a stop at the line.
	static void Round(Lights l, params int[] offsets)
	{
		Enter(l);
		// Greens are g[0..2], so a lit green is found before any red. Adding an offset mod 3 then
		// picks a lane: 0 is the lit lane and 1 the next one, with lane 2 wrapping to 0.
		int lit = Array.FindIndex(g, x => x.active);
		foreach (int o in offsets) Enter(lanes[(lit + o) % 3]);
		// Staying on the stop line ends the round, and the following frame lets it be scored.
		line.SendMessage("OnTriggerStay", Scene.Hit(car));
		EngineLoop.RunFrame(0.02f);
	}

	[Fact]
	public void LaneSwitch_LitLaneScoredThenConeReloadsKeepingIt()
	{
		EngineLoop.AddLevel("Lanes");
		Scene.Fresh("Lanes");
		Lights l = LaneCourse();
		On<LaneSwitchingScoreSheet>();
		EngineLoop.RunFrame(0.02f);
		// The car is moved away so that its reset to the origin after the round can be seen.
		car.transform.position = new Vector3(0, 0, 50);
		Round(l, 0);
		Assert.Equal(1, Lights.GetCorrect());
		Assert.Equal(Vector3.zero, car.transform.position);
		Assert.True(g[6].active);
		car.Add<OnConeCollisionResetLevel>();
		// The cone hit reloads Lanes. The correct count survives in LastCorrectVal, and
		// PlayerPrefs hold Tries and ConesHit at 1.
		car.SendMessage("OnCollisionEnter", new Collision(Scene.Hit(On<ConeHasBeenHit>("Cone").gameObject), Vector3.zero));
		EngineLoop.RunFrame(0.02f);
		Assert.Equal(1, Lights.LastCorrectVal);
		// Cleared here because it is static and would carry into other tests.
		Lights.LastCorrectVal = 0;
		Assert.Equal(1, PlayerPrefs.GetInt("Tries"));
		Assert.Equal(1, PlayerPrefs.GetInt("ConesHit"));
	}

	[Fact]
	public void LaneSwitch_RoundScoredOnlyWhenFirstLaneIsTheLitOne()
	{
		Scene.Fresh();
		InstructorSounds i = Scene.Instructor(v => v.wrongLane.Add(Scene.Clip("lane")));
		Lights l = LaneCourse();
		EngineLoop.RunFrame(0.02f);
		// Entering the next lane before the lit one voices the wrong-lane line, and the round
		// stays unscored even after a second stop.
		Round(l, 1, 0);
		Assert.Equal("lane", Said(i));
		line.SendMessage("OnTriggerStay", Scene.Hit(car));
		EngineLoop.RunFrame(0.02f);
		Assert.Equal(0, Lights.GetCorrect());
		Round(l, 0);
		Assert.False(l.IsComplete());
		// Two clean rounds then complete the course, matching NumberOfCorrectRounds.
		Round(l, 0);
		Assert.True(l.IsComplete());
	}

	static void Switch()
	{
		Lamps(6);
		Player().active = true;
		T = new ThreeLaneSwitchTrigger[5];
		// The trigger types 1 to 5 fill T in the order left, right, middle, start, reset. The
		// first three match the green lamps g[0..2].
		for (int n = 0; n < 5; n++) T[n] = On<ThreeLaneSwitchTrigger>(set: t => t.Type = (ThreeLaneSwitchTrigger.LaneType)(n + 1));
		On<ThreeLaneSwitch>(set: s => { s.LeftGreen = g[0]; s.RightGreen = g[1]; s.MiddleGreen = g[2]; s.LeftRed = g[3]; s.RightRed = g[4]; s.MiddleRed = g[5];
			s.LeftLaneTrigger = T[0]; s.RightLaneTrigger = T[1]; s.MiddleLaneTrigger = T[2]; s.StartTrigger = T[3]; s.ResetTrigger = T[4]; });
	}

	[Fact]
	public void AccidentAvoidance_StartLightsOneLaneAndBoardCounted()
	{
		Scene.Fresh();
		InstructorSounds i = Scene.Instructor(v => v.CardBoardHit.Add(Scene.Clip("board")));
		Switch();
		Animation an = On<Animation>(set: a => a.AddClip(a.clip = new AnimationClip("pop", 1), "pop"));
		OnTriggerPlayAnimation board = On<OnTriggerPlayAnimation>(set: p => p.ObjectWithAnimation = an.gameObject);
		// PopUpsHit is static, so the check is made against its value before the hit.
		int hits = RaceTimer.PopUpsHit;
		EngineLoop.RunFrame(0.02f);
		// The start trigger lights exactly one green and two reds.
		Enter(T[3]);
		Assert.Equal(1, g.Take(3).Count(x => x.active));
		Assert.Equal(2, g.Skip(3).Count(x => x.active));
		Enter(board);
		Assert.Equal(hits + 1, RaceTimer.PopUpsHit);
		Assert.True(an.isPlaying);
		// The board's animation plays backwards at speed -1.
		Assert.Equal(-1f, an["pop"].speed);
		Assert.Equal("board", Said(i));
	}

	[Fact]
	public void ThreeLaneSwitch_MissOnWrongLaneAndOnReset()
	{
		Scene.Fresh();
		InstructorSounds i = Scene.Instructor(v => v.wrongLane.Add(Scene.Clip("lane")));
		Switch();
		// LanesMissed is static and starts from 0 here.
		RaceTimer.LanesMissed = 0;
		EngineLoop.RunFrame(0.02f);
		Enter(T[3]);
		int k = Array.FindIndex(g, x => x.active);
		// k indexes both the lit green and its trigger. Entering the next lane first is a miss,
		// even though the lit lane follows, and the reset trigger records it.
		Enter(T[(k + 1) % 3]);
		Enter(T[k]);
		Enter(T[4]);
		Assert.Equal(1, RaceTimer.LanesMissed);
		Assert.Equal("lane", Said(i));
		// A start followed by a reset with no lane in between counts another miss.
		Enter(T[3]);
		Enter(T[4]);
		Assert.Equal(2, RaceTimer.LanesMissed);
	}

	[Fact]
	public void SignSwitch_MissOnlyWhenShownSideNotTaken()
	{
		Scene.Fresh();
		UILabel l = Sheet(ScoreSheet.ScoreSheetStats.SignSwitchMisses);
		PopUpWrongMessage w = Warn();
		// Seed 1 fixes which sign is shown.
		UnityEngine.Random.seed = 1;
		Player().active = true;
		SignTriggerHasBeenHit a = On<SignTriggerHasBeenHit>(), b = On<SignTriggerHasBeenHit>();
		SignSwitch s = On<SignSwitch>(set: x => { x.signLeft = M(); x.signRight = M(); x.triggerLeft = a; x.triggerRight = b; });
		EngineLoop.RunFrame(0.02f);
		// With both sides entered, the first pass through the switch adds no miss. The second
		// pass, with no side entered again, adds one and shows MissedLaneSwitchText.
		Enter(a);
		Enter(b);
		Enter(s);
		Assert.Equal("0", Shown(l));
		Enter(s);
		Assert.Equal("1", Shown(l));
		Assert.True(w.PopUp.active);
		Assert.Equal(w.MissedLaneSwitchText, w.Message.text);
	}

	[Fact]
	public void SpeedChecks_TooFastWarnedAndSlowDownAtNewLimit()
	{
		Scene.Fresh();
		PopUpWrongMessage w = Warn();
		// Even a long cool-down lets the first slow-down line through.
		InstructorSounds i = Scene.Instructor(v => { v.coolDown = 99; v.slowDownInstructorAudio.Add(Scene.Clip("slow", 9)); });
		Player().Add<CarSpeedCalculater>();
		car.Add<MinSpeed>();
		car.active = true;
		car.rigidbody.velocity = new Vector3(0, 0, 26);
		// After entering SetSpeedLimit at 26 units forward, the car is warned with TooFastText
		// within six 0.5 s frames and told to slow down.
		Enter(On<SetSpeedLimit>());
		EngineLoop.Run(6f, 0.5f);
		Assert.True(w.PopUp.active);
		Assert.Equal(w.TooFastText, w.Message.text);
		Assert.Equal("slow", Said(i));
	}

	[Fact]
	public void CarSpeedCalculater_WarnsAfterItsTimeThenEachPeriod_StoppedCarNotMoving()
	{
		Scene.Fresh();
		PopUpWrongMessage w = Warn();
		Player().Add<CarSpeedCalculater>();
		car.active = true;
		car.rigidbody.velocity = new Vector3(0, 0, 3);
		// At 3 units forward nothing shows through eleven 0.5 s frames; the twelfth, at 6 s, shows
		// TooSlowText.
		EngineLoop.Run(5.5f, 0.5f);
		Assert.False(w.PopUp.active);
		EngineLoop.RunFrame(0.5f);
		Assert.Equal(w.TooSlowText, w.Message.text);
		Assert.True(w.PopUp.active);
		car.rigidbody.velocity = Vector3.zero;
		// Once the car stops, the old warning is gone within 5.5 s, and the next one, at 6 s,
		// reads NotMovingText.
		EngineLoop.Run(5.5f, 0.5f);
		Assert.False(w.PopUp.active);
		EngineLoop.RunFrame(0.5f);
		Assert.True(w.PopUp.active);
		Assert.Equal(w.NotMovingText, w.Message.text);
	}

	[Fact]
	public void StopSign_RunningItFailsTheCourse()
	{
		Scene.Fresh();
		UILabel l = Sheet(ScoreSheet.ScoreSheetStats.TrafficViolations);
		PopUpWrongMessage w = Warn();
		InstructorSounds i = Scene.Instructor(v => v.missingLightAudio.Add(Scene.Clip("stop")));
		GameObject menu = M();
		On<NumStopFailsLevelReset>(set: n => n.FailMenu = menu);
		Player().active = true;
		StopSign s = On<StopSign>();
		EngineLoop.RunFrame(0.02f);
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		// Passing through at 10 units without stopping counts one traffic violation, shows
		// RanStopSignText and voices the stop line. It also brings up NumStopFailsLevelReset's
		// fail menu with timeScale 0.
		Enter(s);
		s.SendMessage("OnTriggerStay", Scene.Hit(car));
		s.SendMessage("OnTriggerExit", Scene.Hit(car));
		Assert.Equal("1", Shown(l));
		Assert.Equal(w.RanStopSignText, w.Message.text);
		Assert.Equal("stop", Said(i));
		Assert.True(menu.active);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void Failing_OutOfBoundsShowsFailMenuAndFreezes()
	{
		Scene.Fresh();
		InstructorSounds i = Scene.Instructor(v => v.outOfBoundsSounds.Add(Scene.Clip("out")));
		GameObject menu = M();
		OutOfBounds o = On<OutOfBounds>(set: x => x.FailMenu = menu);
		Player().active = true;
		EngineLoop.RunFrame(0.02f);
		// The collision is sent to the bounds object, not to the car.
		o.SendMessage("OnCollisionEnter", new Collision(Scene.Hit(car), Vector3.zero));
		Assert.True(menu.active);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("out", Said(i));
	}

	static void Pass(GameObject root, int id)
	{
		// Each call adds a new backwards trigger with the given ID under root and enters it
		// straight away.
		GameObject t = Scene.Make("T", "Untagged", root);
		t.Add<GoingBackWardsTrigger>(x => x.ID = id);
		t.active = true;
		t.SendMessage("OnTriggerEnter", Scene.Hit(car));
	}

	[Fact]
	public void GoingBackwards_CountdownReloads_UnsetAndZeroTriggersIgnored()
	{
		EngineLoop.AddLevel("Back");
		Scene.Fresh("Back");
		Player().active = true;
		GameObject root = Scene.Make("Root"), text = M();
		GoingBackWardsManager m = root.Add<GoingBackWardsManager>(x => { x.Counter = On<UILabel>(); x.Text = text; });
		root.active = true;
		// ID -1 is ignored, so the warning text stays hidden.
		Pass(root, -1);
		Assert.False(text.active);
		Pass(root, 3);
		// Passing 3 and then 1 starts the countdown, which reads 3 after 2 s; a later ID 0 does
		// not stop it.
		Pass(root, 1);
		EngineLoop.Run(2f, 0.5f);
		Assert.Equal("3", m.Counter.text);
		Pass(root, 0);
		EngineLoop.Run(3f, 0.5f);
		// The countdown reaches 0 with root still alive. The next 0.5 s frame destroys root and
		// reloads Back.
		Assert.True(text.active && root);
		Assert.Equal("0", m.Counter.text);
		EngineLoop.RunFrame(0.5f);
		Assert.False((bool)root);
		Assert.Equal("Back", Application.loadedLevelName);
	}

	static void Ach(string level)
	{
		Scene.Fresh(level);
		Scene.Awards();
	}

	static void Safe(Action t)
	{
		// The input flags of CarMain and CarMainDrunkDriving are static, and finally restores them
		// even when an assertion throws.
		try { t(); }
		finally { CarMain.AllowInput = CarMainDrunkDriving.AllowInput = true; }
	}

	[Fact]
	public void Totalled_OnlyLowHitTotals_InputOffFreezeAfterDelay_RestoredOnDestroy() => Safe(() =>
	{
		Ach("");
		ParticleSystem ps = Player().Add<ParticleSystem>(x => x.enableEmission = false);
		GameObject body = Scene.Make("B", "Untagged", car), menu = M();
		menu.Add<TotalledMenuOnEnable>();
		body.Add<OnCollisionBringUpFailMenu>(x => x.TotalledMenu = menu);
		Scene.Activate(car, body);
		// A hit with the body at the origin is ignored. With the body moved to y -1, a hit shows
		// the menu, starts the particles, turns input off and stores Total.
		body.SendMessage("OnTriggerEnter", Scene.Hit(M()));
		Assert.False(menu.active);
		body.transform.position = new Vector3(0, -1, 0);
		body.SendMessage("OnTriggerEnter", Scene.Hit(M()));
		Assert.True(menu.active && ps.enableEmission && !CarMain.AllowInput && !CarMainDrunkDriving.AllowInput);
		Assert.True(PlayerPrefs.HasKey("Total"));
		// Time keeps running through four 0.5 s frames and freezes on the next one.
		EngineLoop.Run(2f, 0.5f);
		Assert.Equal(1f, Time.timeScale);
		EngineLoop.RunFrame(0.5f);
		Assert.Equal(0f, Time.timeScale);
		// Destroying the menu gives back input and timeScale after one frame.
		UnityEngine.Object.Destroy(menu);
		EngineLoop.RunFrame(0.5f);
		Assert.True(CarMain.AllowInput && CarMainDrunkDriving.AllowInput && Time.timeScale == 1f);
	});

	static void Through(StopSign s)
	{
		Enter(s);
		s.SendMessage("OnTriggerStay", Scene.Hit(car));
		s.SendMessage("OnTriggerExit", Scene.Hit(car));
	}

	[Fact]
	public void StopSign_PerfectStopAwarded_DrunkRunAwardsMissedStop() => Safe(() =>
	{
		Ach("Final_Vehicle Handling Instruction");
		Player().active = true;
		StopSign s = On<StopSign>();
		EngineLoop.RunFrame(0.02f);
		int fails = NumStopFailsLevelReset.NumFails;
		// Stopping from rest in the VHI scene earns vhiPerfectStop and adds no stop fail.
		Through(s);
		Assert.True(PlayerPrefs.HasKey("vhiPerfectStop"));
		Assert.Equal(fails, NumStopFailsLevelReset.NumFails);
		Ach("Final_Impaired Driving");
		Scene.Instructor(v => v.isDunkDriving = true);
		Player().active = true;
		s = On<StopSign>();
		EngineLoop.RunFrame(0.02f);
		// A drunk run through the sign at 9 units forward earns idMissedStop.
		car.rigidbody.velocity = Vector3.forward * 9;
		Through(s);
		Assert.True(PlayerPrefs.HasKey("idMissedStop"));
	});

	[Fact]
	public void Cones_DrunkLineFromDrunkPool_TenthConeAwarded() => Safe(() =>
	{
		Ach("Final_Impaired Driving");
		On<FadeStage>();
		InstructorSounds i = Scene.Instructor(v => { v.isDunkDriving = true; v.drunkCones.Add(new DrunkPoolSounds { coneHitNumber = 1, drunkConeSounds = { Scene.Clip("drunk") } }); });
		Player().Add<CollisionCounter>(c => c.ObjectTag = "Cone");
		car.active = true;
		EngineLoop.RunFrame(0.02f);
		// Every cone is new, so every hit counts. idCones10 appears only with the tenth hit, and
		// the first hit voices the drunk line from the pool keyed 1.
		for (int n = 1; n <= 10; n++)
		{
			Assert.False(PlayerPrefs.HasKey("idCones10"));
			car.SendMessage("OnCollisionEnter", new Collision(Scene.Hit(On<ConeHasBeenHit>("Cone").gameObject), Vector3.zero));
			if (n == 1) Assert.Equal("drunk", Said(i));
		}
		Assert.True(PlayerPrefs.HasKey("idCones10"));
	});

	[Fact]
	public void PopUps_BoardRisesThenDropsWhenHit_TenthBoardAwarded() => Safe(() =>
	{
		Ach("Final_Accident Avoidance");
		Scene.Instructor();
		Animation an = On<Animation>(set: a => a.AddClip(a.clip = new AnimationClip("Take 001", 1.2f), "Take 001"));
		PopUpAnimation p = On<PopUpAnimation>(set: x => x.thePopUp = an.gameObject);
		EngineLoop.RunFrame(0.02f);
		// On start the board rises: the 1.2 s clip plays once at speed 0.6, so it lasts 2 s and
		// has stopped by 2.1 s. A trigger then plays it back at -0.6.
		Assert.True(an.isPlaying && an["Take 001"].speed == 0.6f && an["Take 001"].wrapMode == WrapMode.Once);
		EngineLoop.Run(2.1f);
		Assert.False(an.isPlaying);
		p.SendMessage("OnTriggerEnter");
		Assert.True(an.isPlaying);
		Assert.Equal(-0.6f, an["Take 001"].speed);
		Player().active = true;
		Animation bn = On<Animation>(set: a => a.AddClip(a.clip = new AnimationClip("drop", 1f), "drop"));
		bn.Play();
		EngineLoop.Run(1.1f);
		OnTriggerPlayAnimation b = On<OnTriggerPlayAnimation>(set: x => x.ObjectWithAnimation = bn.gameObject);
		// Starting from 8, the first entry makes 9 and replays the finished drop clip; the second
		// makes 10 and unlocks aaHit10.
		RaceTimer.PopUpsHit = 8;
		Enter(b);
		Assert.True(bn.isPlaying);
		Assert.False(PlayerPrefs.HasKey("aaHit10"));
		Enter(b);
		Assert.True(PlayerPrefs.HasKey("aaHit10"));
	});

	[Fact]
	public void ArrowMonitor_PathOfLitSign_LeftWins_NoneKeepsLast()
	{
		Scene.Fresh();
		Lamps(4);
		On<ArrowMonitor>(set: a => { a.rightPathTrigger = g[0]; a.leftPathTrigger = g[1]; a.leftSign = g[2]; a.rightSign = g[3]; });
		// left sign, right sign lit -> right path, left path on
		foreach (string s in new[] { "0110", "1101", "0001" })
		{
			// Each string gives the left and right signs as lit or not, then the expected states.
			// The right sign alone lights the right path, and both signs pick the left path. With
			// no sign lit, the left path from before is kept.
			g[2].active = s[0] == '1';
			g[3].active = s[1] == '1';
			EngineLoop.RunFrame(0.02f);
			Assert.Equal(s.Substring(2), (g[0].active ? "1" : "0") + (g[1].active ? "1" : "0"));
		}
	}

	[Fact]
	public void MinSpeed_SpeedUpOnlyAfterMinimumReachedAndNotStopping()
	{
		Scene.Fresh();
		InstructorSounds i = Scene.Instructor(v => v.speedUpInstructorAudio.Add(Scene.Clip("up")));
		MinSpeed m = Player().Add<MinSpeed>();
		car.active = true;
		// Standing still for one second gives no speed-up line.
		EngineLoop.Run(1f);
		Assert.Null(Said(i));
		car.rigidbody.velocity = Vector3.forward * 5;
		EngineLoop.RunFrame(0.02f);
		// After the car reaches 5, the stopping flag holds back the line while it slows to 1.
		// Clearing the flag voices up in the next frame.
		m.SetStopping(true);
		car.rigidbody.velocity = Vector3.forward;
		EngineLoop.Run(1f);
		Assert.Null(Said(i));
		m.SetStopping(false);
		EngineLoop.RunFrame(0.02f);
		Assert.Equal("up", Said(i));
	}
}
