/*
 * Checks course scoring: achievements with their pop-up and panel, the race timer, lap and
 * checkpoint counting, score sheets, speed warnings and fades. Each test runs in a scene named
 * after a course, because the award keys take a prefix from that name (vhi, vh, aa). Ach and Laps
 * fill the fields show, car and cps, which Pass and the assertions then read, so a test calls them
 * first. Ach given a scene name reloads through EngineLoop.Reset, so PlayerPrefs saved in one
 * scene are read in the next. Keys reports which of the listed keys exist.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CourseTests
{
	const string VHI = "Final_Vehicle Handling Instruction", SO = "Final_Sensory Overload";
	ShowAchivement show;
	Collider car;
	GameObject[] cps;


	// Achievements with its pop-up; each award named after its field. `reload` starts a new scene keeping PlayerPrefs.
	Achievements Ach(string reload = null, int pts = 10)
	{
		if (reload != null) EngineLoop.Reset(reload);
		// pts is the worth handed to every award, so point totals in these tests are multiples of
		// it (10 unless set).
		var a = Scene.Awards(pts);
		show = ShowAchivement.Instance();
		return a;
	}

	/// <summary>
	/// Filtering keeps argument order and drops absent keys, so one string shows both which keys
	/// are set and which are not.
	/// </summary>
	static string Keys(params string[] k) => string.Join(",", k.Where(PlayerPrefs.HasKey));

	static RaceTimer Timer(int laps = 1)
	{
		var go = Scene.Make("rt", "RaceTimer");
		// text1 and text2 share one GUIText, so either field reads the same text.
		var t = go.Add<RaceTimer>(r => { r.laps = laps; r.text1 = r.text2 = go.Add<GUIText>(); });
		go.active = true;
		return t;
	}

	// A player car, n lap checkpoints (active) and an inactive lap trigger.
	LapRecognition Laps(int laps, int n, System.Action<LapRecognition> set = null)
	{
		var c = Scene.Make("car", "Player");
		c.Add<CarDamage>();
		car = Scene.Hit(c);
		cps = new GameObject[n];
		// The checkpoints are tagged LapCheckPoint and made active; the lap object is not.
		for (int i = 0; i < n; i++) (cps[i] = Scene.Make("cp", "LapCheckPoint")).Add<LapRecognitionCheckPoint>();
		var go = Scene.Make("lap");
		// set runs last, so callers can override the lap count, the texts or the next-level
		// settings.
		var l = go.Add<LapRecognition>(r => { r.NumberOfLaps = laps; r.text1 = r.text2 = go.Add<GUIText>(); set?.Invoke(r); });
		Scene.Activate(c);
		Scene.Activate(cps);
		return l;
	}

	/// <summary>
	/// Every pass comes from the collider stored in car, so Laps or an explicit Scene.Hit must run
	/// first.
	/// </summary>
	void Pass(GameObject go) => go.SendMessage("OnTriggerEnter", car);

	[Fact]
	public void Achievements_CourseAwardsSavedThenRestoredAndPoppedUpInLaterScene()
	{
		Scene.Fresh(VHI);
		Ach();
		var rt = Timer();
		EngineLoop.RunFrame(0f);
		// SaveTime(0) with no damage and no skids unlocks exactly two VHI awards: 2 × 10 = 20
		// points.
		rt.SaveTime(0f);
		Assert.Equal(20, PlayerPrefs.GetInt("Points"));
		// The vh keys are listed to show that the VHI scene writes only vhi-prefixed keys.
		Assert.Equal("vhiNoVechicleDamage,vhiNoSkids", Keys("vhiNoVechicleDamage", "vhNoVechicleDamage", "vhiNoSkids", "vhNoSkids"));
		var a = Ach(VHI);
		EngineLoop.RunFrame(0f);
		Assert.True(a.vhiNoSkids.GetUnlocked());
		Assert.Equal(20, a.GetPoints());
		// After the reload both awards count as just unlocked, so GetJustPoints equals the full 20
		// and the pop-up starts with the damage award.
		Assert.Equal(20, a.GetJustPoints());
		Assert.Equal("vhiNoVechicleDamage", show.NameLabel.text);
		a.ClearJustUnlocked();
		Assert.False(PlayerPrefs.HasKey("vhiNoSkidsJU"));
	}

	[Fact]
	public void AchievementPopUp_ShowsAwardsInTurnAndMarksThemShown()
	{
		Scene.Fresh(SO);
		var a = Ach();
		EngineLoop.RunFrame(0f);
		a.Texts(1);
		a.Radio(1);
		Assert.Equal("soText1|" + a.soText1.desciption + "|+10", show.NameLabel.text + "|" + show.DescriptionLabel.text + "|" + show.PointsLabel.text);
		// Only the award on screen has its HBD marker; the radio award gets one when it takes over
		// the pop-up 3 s later.
		Assert.Equal("soText1HBD", Keys("soText1HBD", "soRadio1HBD"));
		EngineLoop.RunFrame(3f);
		Assert.Equal("soRadio1", show.NameLabel.text);
		Assert.True(PlayerPrefs.HasKey("soRadio1HBD"));
		EngineLoop.RunFrame(3f);
		Assert.False(show.PopUp.active);
		Ach(SO);
		EngineLoop.RunFrame(0f);
		// Both awards are marked shown, so the pop-up closes after the second 3 s and stays closed
		// after a reload.
		Assert.False(show.PopUp.active);
	}

	[Fact]
	public void AchievementsPanel_FillsIconsAndLabels_ClickShowsDetails()
	{
		Scene.Fresh(VHI);
		var a = Ach();
		a.NoVechicleDamage();
		var panel = Scene.Make("panel");
		var labels = new UILabel[4];
		// There are four labels and thirteen icons. The label order is name, description, points
		// and unlocked count, and the name label stays blank until an icon is hovered or clicked.
		var icons = new GameObject[13];
		for (int i = 0; i < 4; i++) { labels[i] = Scene.Make("l", parent: panel).Add<UILabel>(); labels[i].gameObject.Add<ChangeLabel>(); }
		for (int i = 0; i < 13; i++) { icons[i] = Scene.Make("i", parent: panel); icons[i].Add<UISprite>(); icons[i].Add<AchievementIcon>(); }
		Scene.Activate(labels.Select(l => l.gameObject).Concat(icons).Append(panel).ToArray());
		a.DisplayAll(panel);
		string Text() => string.Join("|", labels.Select(l => l.text));
		Assert.Equal("|Click on an Achievement to see its description.|0|1 out of 36 unlocked", Text());
		// The unlocked icon keeps red at 1 and a locked one is dimmed to 0.5.
		Assert.Equal(1f, icons[0].GetComponent<UISprite>().color.r);
		Assert.Equal(0.5f, icons[1].GetComponent<UISprite>().color.r);
		icons[12].SendMessage("OnHover", true);
		Assert.Equal("Accident Avoidance", labels[0].text);
		icons[0].SendMessage("OnClick");
		Assert.Equal("vhiNoVechicleDamage|" + a.vhiNoVechicleDamage.desciption + "|10|1 out of 36 unlocked", Text());
	}

	[Fact]
	public void RaceTimer_CheckpointsTimeLapWithDamage_ScoreSheetSceneShowsIt()
	{
		Scene.Fresh("t1-race");
		Ach();
		var rt = Timer();
		var c = Scene.Make("car", "Player");
		c.Add<CarDamage>();
		car = Scene.Hit(c);
		GameObject g1 = Scene.Make("c1"), g2 = Scene.Make("c2");
		var cp2 = g2.Add<Checkpoint>();
		// The two checkpoints form a loop, with c1 marked as the first.
		var cp1 = g1.Add<Checkpoint>(x => { x.firstCheckpoint = true; x.nextCheckpoint = cp2; });
		cp2.nextCheckpoint = cp1;
		Scene.Activate(c, g1, g2);
		EngineLoop.RunFrame(0f);
		Pass(g1);
		Pass(g1);
		// c1 is passed twice before time runs. A 65.45 s frame then shows 1:05.4, minutes and
		// seconds to tenths.
		EngineLoop.RunFrame(65.45f);
		Assert.Equal("1:05.4", rt.text1.text);
		// The collision has relative velocity 20. The score sheet later rates this damage Medium,
		// the band the threshold test puts at 15 up to 30.
		c.SendMessage("OnCollisionEnter", new Collision(car, new Vector3(0, 0, 20)));
		Pass(g2);
		Pass(g1);
		// Passing c2 and then c1 closes the loop and stops the race.
		Assert.False(rt.GetRacing());
		Object.Destroy(rt.gameObject);
		EngineLoop.RunFrame(0f);

		EngineLoop.Reset("t1-sheet");
		GameObject ck = Scene.Make("ck"), xm = Scene.Make("x"), go = Scene.Make("rt");
		UILabel dmg = go.Add<UILabel>(), time = go.Add<UILabel>();
		var sheet = go.Add<RaceTimer>(r =>
		{
			r.ScoreSheetDisplayScene = true;
			r.raceTimeAttributes = new[] {
				new RaceTimer.RaceAttribute { outPut = dmg, Text = "D ", Type = RaceTimer.RaceTimeStats.CarDamage, CheckMark = ck, XMark = xm },
				new RaceTimer.RaceAttribute { outPut = time, Text = "T ", Type = RaceTimer.RaceTimeStats.TotalTime } };
		});
		go.active = true;
		EngineLoop.RunFrame(0f);
		// DoDisplay shows the saved damage and total time. With damage above None, the X mark is
		// shown and the check mark destroyed, which Assert.False on the object detects.
		sheet.DoDisplay();
		EngineLoop.RunFrame(0f);
		Assert.Equal("D Medium T 1:05.4", dmg.text + " " + time.text);
		Assert.True(xm.active);
		Assert.False(ck);
	}

	[Fact]
	public void Laps_LapTextThenScoreSheetSavedTimeAndNextLevel()
	{
		Scene.Fresh("t1-laps");
		Ach();
		var rt = Timer();
		var f = Scene.Make("f");
		f.Add<FadeStage>();
		var img = Scene.Make("img");
		var s = Scene.Make("s");
		s.Add<ScoreSheet>(x => x.ScoreSheetImage = img);
		// The lap script itself loads t1-next and reports to rt.
		var l = Laps(2, 2, r => { r.TakeCareOfLoadingNextLevel = true; r.NexLevelName = "t1-next"; r.raceTimer = rt; });
		var act = Scene.Make("act");
		act.Add<ActivateLapTrigger>(x => x.lapTrigger = l.gameObject);
		Scene.Activate(f, s, act);
		// Passing act switches on the lap trigger that Laps left inactive.
		Pass(act);
		EngineLoop.RunFrame(0f);
		rt.SetRacing(true);
		Pass(cps[0]);
		Pass(cps[1]);
		Pass(l.gameObject);
		EngineLoop.RunFrame(10f);
		// One lap is done after both checkpoints, and the 10 s frame becomes the race time.
		Assert.Equal("Lap 2 out of 2", l.text1.text);
		Assert.False(img.active);
		Pass(cps[0]);
		Pass(cps[1]);
		Pass(l.gameObject);
		// The second lap shows the score sheet at once. The next level loads only after another 1
		// s frame, with the 10 s saved as 0:10.0.
		Assert.True(img.active);
		Assert.Equal("t1-laps", Application.loadedLevelName);
		EngineLoop.RunFrame(1f);
		Assert.Equal("t1-next", Application.loadedLevelName);
		Assert.Equal("0:10.0", PlayerPrefs.GetString("TotalTime"));
	}

	[Fact]
	public void ScoreSheet_CountsArrowsAndFaults_DoDisplayShowsThem()
	{
		Scene.Fresh("t1-sheet");
		var f = Scene.Make("f");
		f.Add<FadeStage>();
		var img = Scene.Make("img");
		var outs = new UILabel[4];
		var go = Scene.Make("s");
		var s = go.Add<ScoreSheet>(x =>
		{
			x.ScoreSheetImage = img;
			// The attributes take stat types 1 to 4 in order. The expected text reads arrows,
			// cones, sign-switch misses and traffic violations.
			x.scoreSheetAttributes = Enumerable.Range(0, 4).Select(i => new ScoreSheet.ScoreSheetAttr { outPut = outs[i] = img.Add<UILabel>(), Text = "", Type = (ScoreSheet.ScoreSheetStats)(i + 1) }).ToArray();
		});
		var c = Scene.Make("car", "Player");
		// ArrowOffset 1 plus two Arrow objects gives the total of 3.
		c.Add<ArrowCounter>(x => x.ArrowOffset = 1);
		GameObject a1 = Scene.Make("a", "Arrow"), a2 = Scene.Make("a", "Arrow");
		a1.Add<MeshRenderer>();
		a2.Add<MeshRenderer>();
		Scene.Activate(f, go, c, a1, a2);
		EngineLoop.RunFrame(0f);
		Assert.False(img.active);
		car = Scene.Hit(a1);
		// Two passes through the same arrow count once, giving 1 out of 3.
		Pass(c);
		Pass(c);
		s.ConeHit();
		s.ConeHit();
		s.SignSwitchMiss();
		for (int i = 0; i < 3; i++) s.IncTrafficViolations();
		s.DoDisplay();
		Assert.True(img.active);
		Assert.Equal("1 out of 3|2|1|3", string.Join("|", outs.Select(o => o.text)));
	}

	[Fact]
	public void WarningPopUp_ShowsSpeedingFaultThenHides()
	{
		Scene.Fresh("t1-warn");
		var pop = Scene.Make("pop");
		var w = Scene.Make("w");
		var m = w.Add<PopUpWrongMessage>(p => { p.PopUp = pop; p.Message = pop.Add<UILabel>(); });
		var c = Scene.Make("car", "Player");
		var rb = c.Add<Rigidbody>();
		c.Add<CarSpeedCalculater>();
		rb.velocity = new Vector3(0, 0, 30);
		Scene.Activate(w, c);
		// At 30 units forward no warning shows through six 1 s frames; the seventh shows
		// TooFastText. After slowing to 10, a 3.5 s frame hides it.
		EngineLoop.Run(6f, 1f);
		Assert.False(pop.active);
		EngineLoop.RunFrame(1f);
		Assert.True(pop.active);
		Assert.Equal(m.TooFastText, m.Message.text);
		rb.velocity = new Vector3(0, 0, 10);
		EngineLoop.RunFrame(3.5f);
		Assert.False(pop.active);
	}

	[Fact]
	public void Fades_HalfFadeEnds_CompletionFadeOutLoadsLevelWhenDark()
	{
		Scene.Fresh("t1-fade");
		Ach();
		var f = Scene.Make("f");
		var fade = f.Add<FadeStage>();
		var b = Scene.Make("b");
		b.Add<OnClickDoHalfFade>();
		var s = Scene.Make("s");
		s.Add<ScoreSheet>();
		var l = Laps(1, 0);
		var c = Scene.Make("c");
		c.Add<Completion>(x => { x.lapsScript = l; x.loadLevel = "t1-next"; });
		Scene.Activate(f, b, s, l.gameObject, c);
		b.SendMessage("OnClick");
		// The half fade starts as the click is handled and is over after a 1 s frame.
		Assert.True(fade.IsFading());
		EngineLoop.RunFrame(1f);
		Assert.False(fade.IsFading());
		// With one lap and no checkpoints, the lap trigger completes the course. The fade-out is
		// under way after two 0.5 s frames, and a further 0.6 s frame ends in t1-next.
		Pass(l.gameObject);
		EngineLoop.RunFrame(0.5f);
		EngineLoop.RunFrame(0.5f);
		Assert.True(fade.IsFading());
		EngineLoop.RunFrame(0.6f);
		Assert.Equal("t1-next", Application.loadedLevelName);
	}

	[Fact]
	public void Achievements_PointsCappedAt9999_LastAwardUnlocksAllAchive()
	{
		Scene.Fresh("t1");
		// Every public Achieve field except AllAchive and shopDecal is marked unlocked, so buying
		// the decal leaves AllAchive as the last award.
		foreach (var f in typeof(Achievements).GetFields())
			if (f.FieldType == typeof(Achieve) && f.Name != "AllAchive" && f.Name != "shopDecal") PlayerPrefs.SetInt(f.Name, 1);
		PlayerPrefs.SetInt("OverallSkid", 15);
		PlayerPrefs.SetInt("Points", 9700);
		// 9700 plus two 200-point awards is 10100, above the cap, so both PlayerPrefs and
		// GetPoints hold 9999.
		var a = Ach(pts: 200);
		Assert.False(a.AllAchive.GetUnlocked());
		a.BuyDecal();
		Assert.True(PlayerPrefs.HasKey("AllAchive"));
		Assert.Equal(9999, PlayerPrefs.GetInt("Points"));
		Assert.Equal(9999, a.GetPoints());
	}

	[Fact]
	public void Achievements_SkidTiersOnePerCall_ResumeAfterReload()
	{
		Scene.Fresh("t1");
		var a = Ach();
		// One call unlocks at most one tier: 12 skids give only Skid1, and a later call adding 0
		// then gives Skid2.
		a.IncOverallSkids(12);
		Assert.Equal("Skid1", Keys("Skid1", "Skid2", "Skid3"));
		a.IncOverallSkids(0);
		Assert.Equal("Skid1,Skid2", Keys("Skid1", "Skid2", "Skid3"));
		a = Ach("t1");
		// After the reload the skid count carries on from PlayerPrefs, and three tiers at 10
		// points make 30.
		a.IncOverallSkids(2);
		Assert.False(PlayerPrefs.HasKey("Skid3"));
		a.IncOverallSkids(1);
		a.IncOverallSkids(5);
		Assert.True(PlayerPrefs.HasKey("Skid3"));
		Assert.Equal(15, PlayerPrefs.GetInt("OverallSkid"));
		Assert.Equal(30, PlayerPrefs.GetInt("Points"));
	}

	[Fact]
	public void Achievements_UnderCertainTime_ExactThresholds_AccidentAvoidanceOneStepUp()
	{
		Scene.Fresh("Final_Vehicle Handling Course");
		var a = Ach();
		// Exactly 150 with index 1 earns the 150 s award, while 170 with index 0 earns none of the
		// three. In Accident Avoidance, index 1 with 150 earns the 180 s award instead.
		a.UnderCertainTime(0, 170);
		a.UnderCertainTime(1, 150);
		Assert.Equal("vhUnder150sec", Keys("vhUnder120sec", "vhUnder150sec", "vhUnder180sec"));
		a = Ach("Final_Accident Avoidance");
		a.UnderCertainTime(1, 150);
		Assert.Equal("aaUnder180sec", Keys("aaUnder150sec", "aaUnder180sec", "aaUnder210sec"));
	}

	[Fact]
	public void RaceTimer_DamageHighestThresholdWins_RunningTimeAndSavedLapPadded()
	{
		Scene.Fresh("t1");
		Ach();
		var rt = Timer(2);
		EngineLoop.RunFrame(0f);
		rt.SetRacing(true);
		EngineLoop.RunFrame(65.45f);
		rt.SaveTime(0f);
		EngineLoop.RunFrame(0f);
		// Both lines of the two-lap timer read 1:05.4, with seconds padded to two digits.
		Assert.Equal("1:05.4\n1:05.4", rt.text1.text);
		// The damage bands are 0 None, above 0 and below 15 Low, 15 Medium and 30 High. Each case
		// uses a fresh timer, and the band is read from the saved prefs.
		foreach (var (d, r) in new[] { (0f, "None"), (0.01f, "Low"), (14.9f, "Low"), (15f, "Medium"), (30f, "High") })
		{
			var t = Timer();
			EngineLoop.RunFrame(0f);
			t.SaveTime(d);
			t.SavePlayerPrefs();
			Assert.Equal(r, PlayerPrefs.GetString("CarDamage"));
		}
	}

	[Fact]
	public void LapRecognition_LapCountsOnlyAfterEveryCheckpoint()
	{
		Scene.Fresh("t1");
		var l = Laps(2, 2);
		l.gameObject.active = true;
		EngineLoop.RunFrame(0f);
		// Passing one checkpoint twice does not make a lap, so the count stays at 1.
		Pass(cps[0]);
		Pass(cps[0]);
		Pass(l.gameObject);
		Assert.Equal(1, l.GetCurrentLap());
		Pass(cps[1]);
		Pass(l.gameObject);
		// A second lap-trigger pass without the checkpoints adds nothing.
		Pass(l.gameObject);
		Assert.Equal(2, l.GetCurrentLap());
		Pass(cps[0]);
		Pass(cps[1]);
		Pass(l.gameObject);
		Assert.True(l.IsComplete());
	}
}
