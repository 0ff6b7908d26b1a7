/*
 * Builds small cabin scenes with the Scene helpers and steps them with EngineLoop to check the
 * speedometer needle, the radio, the instructor's voice queue and clip pools, the pause menu, the
 * credits timer and a radio award. Each test starts from Scene.Fresh and clears any static flag it
 * reads, such as PauseMenu.IsPaused, because statics outlive a scene. The instructor tests chain
 * three helpers. L builds clip lists, Instructor makes an instructor with no gaps between lines,
 * and Heard logs frame by frame which clips the voice turns to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CabinTests
{
	/// <summary>
	/// Turns names into clips through Scene.Clip and keeps the argument order, so L("a", "b") is a
	/// two-clip pool.
	/// </summary>
	static List<AudioClip> L(params string[] names)
	{
		return new List<string>(names).ConvertAll(n => Scene.Clip(n));
	}

	/// <summary>The instructor with no pause and no cool-down unless set.</summary>
	static InstructorSounds Instructor(Action<InstructorSounds> set)
	{
		// Both fields are zeroed before set runs, so a test can still give a pause or cool-down
		// inside set, as the queue test does with 1 and 5.
		return Scene.Instructor(i => { i.pauseBetweenSounds = 0; i.coolDown = 0; set(i); });
	}

	/// <summary>Names of the clips the instructor turns to over frames of 0.1 s.</summary>
	static string Heard(InstructorSounds s, float seconds)
	{
		string h = "";
		// Starting from the current clip means a line already playing before the call is not
		// reported; only later changes add a name.
		AudioClip last = s.audio.clip;
		// The loop runs round(seconds × 10) frames. For 1.6 s the bound is 15.5, so frames 0 to 15
		// run, sixteen in all; subtracting 0.5 keeps float error in seconds * 10 from adding a
		// frame.
		for (int f = 0; f < seconds * 10 - 0.5f; f++)
		{
			EngineLoop.RunFrame(0.1f);
			// A null clip is skipped and a clip that stays on is logged once, so the string lists
			// changes, not frames.
			if (s.audio.clip && s.audio.clip != last) h += (last = s.audio.clip).name;
		}
		return h;
	}

	static AudioSource Radio()
	{
		GameObject go = Scene.Make("radio");
		// With one station, a single R press selects Jazz and the next press turns the radio off.
		go.Add<RadioManager>(r => { r.stationNames = new[] { "Jazz" }; r.stationClips = new[] { Scene.Clip("jazz", 9) }; });
		return go.Add<AudioSource>();
	}

	[Fact]
	public void Speedometer_NeedleTurnsByFlatSpeedInMph()
	{
		Scene.Fresh();
		GameObject car = Scene.Make("car", "Player");
		car.Add<Rigidbody>();
		GameObject meter = Scene.Make("meter");
		RotatableGuiItem needle = meter.Add<RotatableGuiItem>();
		meter.Add<SpeedReadout>(r => r.mphNeedle = needle);
		Scene.Activate(car, meter);
		// Only the horizontal parts count: √(6² + 8²) = 10 m/s, which is about 22.37 mph at 2.237
		// mph per m/s. The vertical 5 is ignored, and the needle angle equals that figure.
		car.rigidbody.velocity = new Vector3(6, 5, 8);
		EngineLoop.RunFrame(0.1f);
		Assert.Equal(22.37f, needle.angle, 2);
	}

	[Fact]
	public void Radio_StationPlaysFadesMeterCallsInstructorThenTurnsOff()
	{
		Scene.Fresh();
		// IsPaused is static, so a pause left by another test would otherwise carry in.
		PauseMenu.IsPaused = false;
		InstructorSounds s = Instructor(i => i.radio = L("q"));
		GameObject meter = Scene.Make("meter");
		meter.Add<RotatableGuiItem>(g => g.DisapateRate = 0.1f);
		AudioSource radio = Radio();
		Scene.Activate(meter, radio.gameObject);
		EngineLoop.PressKey(KeyCode.R);
		// After one second with the radio on, the station is Jazz and the instructor has played q.
		// GUI.color alpha has also dropped below 0.5, and it is back at 1 once the radio is off.
		EngineLoop.Run(1);
		Assert.Equal("Jazz", RadioManager.Instance().GetCurrentStation());
		Assert.True(radio.isPlaying);
		Assert.Equal("q", s.audio.clip.name);
		Assert.True(GUI.color.a < 0.5f);
		EngineLoop.PressKey(KeyCode.R);
		EngineLoop.Run(1);
		Assert.Equal("", RadioManager.Instance().GetCurrentStation());
		Assert.False(radio.isPlaying);
		Assert.True(GUI.color.a >= 1f);
	}

	[Fact]
	public void Instructor_ConeLinePlaysThenClipboardSettlesOnIdle()
	{
		Scene.Fresh();
		GameObject fade = Scene.Make("fade"), car = Scene.Make("car", "Player"), cone = Scene.Make("cone", "Cone");
		fade.Add<FadeStage>();
		car.Add<CollisionCounter>(c => c.ObjectTag = "Cone");
		cone.Add<ConeHasBeenHit>();
		Scene.Activate(fade, car, cone);
		InstructorSounds s = Instructor(i => i.coneHitInstructorAudio = L("c"));
		// The instructor object is tagged MainCamera before the cone is hit.
		s.gameObject.tag = "MainCamera";
		EngineLoop.RunFrame(0.1f);
		car.SendMessage("OnCollisionEnter", new Collision(Scene.Hit(cone), Vector3.zero));
		// The clipboard is created only after the hit. One frame later it is still while c plays,
		// and after 3 s its clip is the idle one.
		GameObject board = Scene.Make("board");
		AnimationClip idle = new AnimationClip("idle", 1);
		board.Add<Animation>(a => a.clip = new AnimationClip("point", 1));
		board.Add<ClipBoardAnimations>(c => c.idle = idle);
		Scene.Activate(board);
		EngineLoop.RunFrame(0.1f);
		Assert.Equal("c", s.audio.clip.name);
		Assert.False(board.animation.isPlaying);
		EngineLoop.Run(3);
		Assert.Same(idle, board.animation.clip);
	}

	[Fact]
	public void Pause_EscapePausesAndResumeButtonResumes()
	{
		Scene.Fresh();
		GameObject go = Scene.Make("pause"), panel = Scene.Make("panel"), button = Scene.Make("resume", "Untagged", panel);
		PauseMenu menu = go.Add<PauseMenu>(m => m.pauseMenuPanel = panel);
		button.Add<ResumeButton>(b => b.menu = menu);
		Scene.Activate(go);
		EngineLoop.PressKey(KeyCode.Escape);
		EngineLoop.RunFrame(0.1f);
		Assert.True(PauseMenu.IsPaused && panel.active && Time.timeScale == 0);
		// Resume is clicked with no frame in between, and it must clear the pause, hide the panel
		// and restore timeScale at once.
		button.SendMessage("OnClick");
		Assert.False(PauseMenu.IsPaused || panel.active);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Credits_LoadLevelAfterTimeUnlessStopped()
	{
		EngineLoop.AddLevel("t3Menu");
		Scene.Fresh("t3Menu");
		// Loading t3Menu first gives its build index, which the credits timer receives as
		// LevelToLoad.
		int level = Application.loadedLevel;
		Scene.Fresh("Credits");
		GameObject go = Scene.Make("credits");
		CreditsTimer timer = go.Add<CreditsTimer>(c => { c.TimeBeforeLoad = 2; c.LevelToLoad = level; });
		SetCreditTimerFalse button = go.Add<SetCreditTimerFalse>(b => b.creditsTimer = timer);
		Scene.Activate(go);
		EngineLoop.Run(1);
		// With Value left at its default, the click stops the pending load, so 3 more seconds stay
		// in Credits. Once Value is true, another click and 1.1 s are enough to load, so the 1 s
		// already counted is not reset by the stop.
		go.SendMessage("OnClick");
		EngineLoop.Run(3);
		Assert.Equal("Credits", Application.loadedLevelName);
		button.Value = true;
		go.SendMessage("OnClick");
		EngineLoop.Run(1.1f);
		Assert.Equal("t3Menu", Application.loadedLevelName);
	}

	[Fact]
	public void InstructorSounds_QueueWaitsItsPause_CoolDownDropsLine()
	{
		Scene.Fresh();
		InstructorSounds s = Instructor(i => { i.pauseBetweenSounds = 1; i.coolDown = 5; i.coneHitInstructorAudio = L("c"); i.speedUpInstructorAudio = L("u"); i.script = L("s"); });
		EngineLoop.RunFrame(0.1f);
		s.PlayConeHit();
		s.PlaySpeedUp();
		s.PlayScript();
		// All three requests arrive in one frame. Only c is heard in 1.6 s and the voice is then
		// idle; s follows in the next 3.9 s but u never does. A speed-up requested afterwards is
		// heard within 1.5 s.
		Assert.Equal("c", Heard(s, 1.6f));
		Assert.False(s.audio.isPlaying);
		Assert.Equal("s", Heard(s, 3.9f));
		s.PlaySpeedUp();
		Assert.Equal("u", Heard(s, 1.5f));
	}

	[Fact]
	public void InstructorSounds_PoolsRefillWithoutRepeat_DrunkAndOneClipPoolsKeepDrawing()
	{
		Scene.Fresh();
		// A fixed seed makes the pool draws repeatable.
		UnityEngine.Random.seed = 3;
		InstructorSounds s = Instructor(i =>
		{
			i.coneHitInstructorAudio = L("a", "b");
			i.speedUpInstructorAudio = L("u");
			i.wrongWayInstructorAudio = L("w");
			i.drunkCones = new List<DrunkPoolSounds> { new DrunkPoolSounds { coneHitNumber = 1, drunkConeSounds = L("d") }, new DrunkPoolSounds { coneHitNumber = 2, drunkConeSounds = L("e", "f") }, new DrunkPoolSounds { coneHitNumber = 6, drunkConeSounds = L("g") } };
		});
		EngineLoop.RunFrame(0.1f);
		for (int n = 0; n < 4; n++) s.PlayConeHit();
		string h = Heard(s, 5);
		Assert.Equal(4, h.Length);
		// Four hits on a two-clip pool give a last pair that repeats the first, e.g. abab, so each
		// pass plays both clips before the pool is reused.
		Assert.Equal(h.Substring(0, 2), h.Substring(2));
		for (int n = 1; n <= 5; n++) s.PlayDrunkConeHit(n);
		// Hit 1 draws from the pool keyed 1 (d); hits 2 to 5 draw from the pool keyed 2, giving e
		// and f in either order, twice.
		Assert.Matches("^d(ef|fe){2}$", Heard(s, 6));
		s.PlaySpeedUp();
		s.PlayDrunkConeHit(6);
		s.PlaySpeedUp();
		s.PlayDrunkConeHit(7);
		// Hits 6 and 7 both give g, so a hit above the highest key uses the pool keyed 6, and a
		// one-clip pool can be drawn again. The speed-up lines interleave in request order.
		Assert.Equal("ugug", Heard(s, 5));
		s.PlayWrongWay();
		s.PlayWrongWay();
		// A repeated wrong-way request still leaves w as the clip.
		Assert.Equal("w", s.audio.clip.name);
	}

	[Fact]
	public void InstructorSounds_SkidCountedOnceUntilVoiceIdle()
	{
		Scene.Fresh();
		// skidTimes is static and counts skid lines, so it starts at 0 here.
		RaceTimer.skidTimes = 0;
		InstructorSounds s = Instructor(i => { i.skidRainInstructorAudio = L("r"); i.skidIceInstructorAudio = L("i"); });
		EngineLoop.RunFrame(0.1f);
		s.PlaySkidRain();
		s.PlaySkidRain();
		EngineLoop.Run(0.5f);
		s.PlaySkidIce();
		// Two rain requests and an ice request within 0.5 s count as one skid and keep r. One
		// second later the voice is idle, and ice is both counted and played.
		Assert.Equal(1, RaceTimer.skidTimes);
		Assert.Equal("r", s.audio.clip.name);
		EngineLoop.Run(1);
		s.PlaySkidIce();
		Assert.Equal(2, RaceTimer.skidTimes);
		Assert.Equal("i", s.audio.clip.name);
	}

	[Fact]
	public void InstructorSounds_EndGameLineSilencesRest_ShowsMenu_StopsPause()
	{
		Scene.Fresh();
		GameObject pause = Scene.Make("pause", "PauseMenu"), car = Scene.Make("car", "Player"), menu = Scene.Make("oob");
		PauseMenu pm = pause.Add<PauseMenu>(p => p.pauseMenuPanel = Scene.Make("panel"));
		car.Add<CarSounds>();
		AudioSource engine = car.Add<AudioSource>();
		Scene.Activate(pause, car);
		InstructorSounds s = Instructor(i => { i.outOfBoundsSounds = L("o"); i.script = L("s", "t"); i.wrongWayInstructorAudio = L("w"); i.outOfBoundsMenu = menu; });
		EngineLoop.RunFrame(0.1f);
		s.PlayScript();
		s.PlayOutOfBounds();
		s.PlayWrongWay();
		s.PlayScript();
		// The out-of-bounds line takes the voice at once, even with a script line queued before
		// it, and nothing else plays in the next 3 s.
		Assert.Equal("o", s.audio.clip.name);
		Assert.Equal("", Heard(s, 3));
		Assert.True(menu.active);
		// Ending the game disables the pause menu, the engine AudioSource and CarSounds, so Escape
		// then does not pause.
		Assert.False(pm.enabled || engine.enabled || car.GetComponent<CarSounds>().enabled);
		EngineLoop.PressKey(KeyCode.Escape);
		EngineLoop.RunFrame(0.1f);
		Assert.False(PauseMenu.IsPaused);
	}

	[Fact]
	public void Achievements_RadioOnInSensoryOverload_UnlocksFirstRadioAward()
	{
		Scene.Fresh("Final_Sensory Overload");
		// soRadio1 is worth 25, so the saved value, the point total and the pop-up can all be tied
		// to this one award.
		Scene.Awards(set: a => a.soRadio1.pointWorth = 25);
		AudioSource radio = Radio();
		Scene.Activate(radio.gameObject);
		EngineLoop.PressKey(KeyCode.R);
		EngineLoop.RunFrame(0.1f);
		Assert.Equal(25, PlayerPrefs.GetInt("soRadio1"));
		Assert.Equal(25, Achievements.Instance().GetPoints());
		Assert.Equal("soRadio1", ShowAchivement.Instance().NameLabel.text);
		// One press unlocks only the first radio tier.
		Assert.False(PlayerPrefs.HasKey("soRadio3"));
	}
}
