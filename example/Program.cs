/*
 * Main registers a builder for each level, builds the course, then scripts the drive from calls to
 * Drive, Touch, Collide and StopSign, each of which ends in Frame. Frame runs one engine step and
 * reads the built objects back through the static fields, passing each display's text to Show.
 * Show keeps the last text of each display in shown and prints only changes. The builders fill
 * those fields, so BuildCourse must run before the first Frame. Building the results level
 * replaces timer, awardPopUp and the award labels, while car, popUp and laps keep the course's
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the Vehicle Handling Course as its scene file would, then plays the engine's part: it runs frames,
/// drives the player's car over two laps (velocity set, trigger and collision messages sent as physics would)
/// and prints what the screen shows.
/// </summary>
static class Program
{
	const string Course = "Final_Vehicle Handling Course";
	const string Results = "Final_Score Sheet";
	/// <summary>
	/// Last text seen for each display, keyed by display name; Show compares against it.
	/// </summary>
	static readonly Dictionary<string, string> shown = new Dictionary<string, string>();
	static GameObject car, popUp, awardPopUp;
	static UILabel popUpText, awardName, awardText, awardPoints;
	static LapRecognition laps;
	/// <summary>
	/// MakeRaceTimer replaces this each time a level is built, so Frame and Touch read the current
	/// level's timer.
	/// </summary>
	static RaceTimer timer;

	static void Main()
	{
		// Metrics go to the metrics server stand-in on this machine (port 5080) unless http_proxy names another.
		if (Environment.GetEnvironmentVariable("http_proxy") == null)
			System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:5080");
		// Each builder is registered under the level name later passed to a load, such as Results,
		// which is set below as the lap counter's next level.
		EngineLoop.AddLevel(Course, BuildCourse);
		EngineLoop.AddLevel(Results, BuildResults);
		EngineLoop.Reset(Course);
		// The course is built by calling its builder directly; Frame needs the static fields it
		// fills.
		BuildCourse();

		Drive(0.5f, 12f);
		// Lap 1 stops at the sign and hits no cone, while lap 2 runs the sign and hits Cone 1, so
		// the two laps score differently.
		for (int lap = 1; lap <= 2; lap++)
		{
			Console.WriteLine("-- lap " + lap);
			Touch("Checkpoint 1");
			Touch("Finish line");
			Touch("Arrow reset");
			Touch("Arrow 1");
			// 8 s at 30 m/s is about 80 frames of 0.1 s and moves the car about 240 m.
			Drive(8f, 30f);
			Touch("Arrow 2");
			Touch("Lap check A");
			if (lap == 2)
				Collide("Cone 1", 6f);
			Touch("Arrow 3");
			Drive(20f, 12f);
			StopSign(lap == 1);
			Touch("Checkpoint 2");
			Touch("Lap check B");
			Drive(30f, 12f);
		}
		// Passing Checkpoint 1 and the finish line once more closes the second lap.
		Touch("Checkpoint 1");
		Touch("Finish line");
		// Runs at most 400 frames of 0.02 s, which is 8 s, and stops as soon as the loaded level
		// is no longer the course.
		for (int i = 0; i < 400 && Application.loadedLevelName == Course; i++)
			Frame(0.02f);
		Console.WriteLine("-- " + Application.loadedLevelName);
		Frame(0.02f);
		// The score sheet's show button sends DoDisplay, as NGUI's button message does.
		GameObject.FindGameObjectWithTag("RaceTimer").SendMessage("DoDisplay");
		// 500 frames of 0.02 s give 10 s of frame time for queued award pop-ups to come and go.
		for (int i = 0; i < 500; i++)
			Frame(0.02f);
		// Show skips empty text, so nothing is printed if no did was stored.
		Show("Device id (did)", PlayerPrefs.GetString("did"));
	}

	/// <summary>
	/// Leaves the object inactive so callers can add components and set fields before activating
	/// it; Label and Text activate theirs at once. Each object gets a Collider, which Touch,
	/// Collide and Physics.Raycast rely on.
	/// </summary>
	static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		go.AddComponent<Collider>();
		return go;
	}

	static UILabel Label(string name, GameObject parent)
	{
		GameObject go = Make(name, "Untagged", parent);
		go.active = true;
		return go.AddComponent<UILabel>();
	}

	static GUIText Text(string name)
	{
		GameObject go = Make(name);
		go.active = true;
		return go.AddComponent<GUIText>();
	}

	/// <summary>Fills each award with a name, a description and points; the skid tiers too.</summary>
	static Achievements MakeAchievements()
	{
		GameObject go = Make("Achievements");
		Achievements a = go.AddComponent<Achievements>();
		// Reads public fields only. A field that is not an Achieve, or holds null, is skipped, and
		// each award takes its field's name.
		foreach (FieldInfo f in typeof(Achievements).GetFields())
		{
			Achieve award = f.GetValue(a) as Achieve;
			if (award == null) continue;
			award.achievementName = f.Name;
			award.desciption = "Award " + f.Name;
			award.pointWorth = 100;
		}
		// Three skid tiers that unlock at 5, 10 and 15 skids, worth 50 points each.
		for (int i = 1; i <= 3; i++)
			a.SkidOverals.Add(new SkidOverallAcheivement { achievementName = "Skids" + i, desciption = i * 5 + " skids", pointWorth = 50, numberToUnlock = i * 5 });
		go.active = true;
		return a;
	}

	static RaceTimer MakeRaceTimer(bool display)
	{
		GameObject go = Make("RaceTimer", "RaceTimer");
		timer = go.AddComponent<RaceTimer>();
		timer.laps = 2;
		timer.text1 = Text("Time text");
		timer.text2 = Text("Time shadow");
		timer.ScoreSheetDisplayScene = display;
		timer.ScoreSheetImage = Make("Race sheet");
		List<RaceTimer.RaceAttribute> rows = new List<RaceTimer.RaceAttribute>();
		// One row per RaceTimeStats value, with a label, a check mark and an X mark under the race
		// sheet. Frame and Mark match on the names "<stat> row", "<stat> check" and "<stat> x".
		foreach (RaceTimer.RaceTimeStats stat in Enum.GetValues(typeof(RaceTimer.RaceTimeStats)))
		{
			RaceTimer.RaceAttribute row = new RaceTimer.RaceAttribute();
			row.Type = stat;
			row.Text = stat + ": ";
			row.outPut = Label(stat + " row", timer.ScoreSheetImage);
			row.CheckMark = Make(stat + " check", "Untagged", timer.ScoreSheetImage);
			row.XMark = Make(stat + " x", "Untagged", timer.ScoreSheetImage);
			rows.Add(row);
		}
		timer.raceTimeAttributes = rows.ToArray();
		go.active = true;
		return timer;
	}

	static void MakeAwardPopUp()
	{
		GameObject awards = Make("Award pop-up");
		// The box is not a child of the pop-up object and stays inactive until ShowAchivement
		// shows it.
		awardPopUp = Make("Award box");
		ShowAchivement show = awards.AddComponent<ShowAchivement>();
		show.PopUp = awardPopUp;
		show.NameLabel = awardName = Label("Award name", awardPopUp);
		show.DescriptionLabel = awardText = Label("Award description", awardPopUp);
		show.PointsLabel = awardPoints = Label("Award points", awardPopUp);
		awards.active = true;
	}

	static void BuildCourse()
	{
		GameObject fade = Make("Fade");
		fade.active = true;
		fade.AddComponent<PlayerTracker>();
		fade.AddComponent<FadeStage>().FadeTime = 2f;

		GameObject warnings = Make("Warnings");
		popUp = Make("Warning pop-up");
		popUpText = Label("Warning text", popUp);
		PopUpWrongMessage p = warnings.AddComponent<PopUpWrongMessage>();
		p.PopUp = popUp;
		p.Message = popUpText;
		warnings.active = true;

		MakeAwardPopUp();
		MakeAchievements();

		GameObject sheet = Make("Score sheet");
		ScoreSheet s = sheet.AddComponent<ScoreSheet>();
		s.ScoreSheetImage = Make("Score sheet image");
		List<ScoreSheet.ScoreSheetAttr> rows = new List<ScoreSheet.ScoreSheetAttr>();
		foreach (ScoreSheet.ScoreSheetStats stat in Enum.GetValues(typeof(ScoreSheet.ScoreSheetStats)))
			rows.Add(new ScoreSheet.ScoreSheetAttr { Type = stat, Text = stat + ": ", outPut = Label(stat + " row", s.ScoreSheetImage) });
		s.scoreSheetAttributes = rows.ToArray();
		sheet.active = true;

		// The course's race timer does not display the sheet; the results level's timer does.
		MakeRaceTimer(false);

		GameObject instructor = Make("Instructor", "Instructor");
		InstructorSounds voice = instructor.AddComponent<InstructorSounds>();
		instructor.AddComponent<AudioSource>();
		voice.script.Add(new AudioClip("Welcome to the course", 3f));
		voice.script.Add(new AudioClip("Follow the arrows", 3f));
		voice.script.Add(new AudioClip("Stop at the stop sign", 3f));
		foreach (string line in new[] { "Watch the cones", "Mind the cones" })
			voice.coneHitInstructorAudio.Add(new AudioClip(line, 2f));
		foreach (string line in new[] { "Speed up", "A bit faster" })
			voice.speedUpInstructorAudio.Add(new AudioClip(line, 2f));
		foreach (string line in new[] { "Slow down", "Ease off" })
			voice.slowDownInstructorAudio.Add(new AudioClip(line, 2f));
		voice.missingLightAudio.Add(new AudioClip("You ran that sign", 2f));
		instructor.active = true;

		car = Make("Player car", "Player");
		car.AddComponent<Rigidbody>();
		car.AddComponent<ArrowCounter>().ReplacementArrow = new Texture2D(64, 64);
		CollisionCounter cones = car.AddComponent<CollisionCounter>();
		cones.ObjectTag = "Cone";
		car.AddComponent<MinSpeed>();
		car.AddComponent<CarSpeedCalculater>();
		car.AddComponent<CarDamage>();
		car.active = true;

		// Touch finds this object by the name Finish line among untagged objects.
		GameObject lapObject = Make("Finish line");
		laps = lapObject.AddComponent<LapRecognition>();
		laps.NumberOfLaps = 2;
		laps.text1 = Text("Lap text");
		laps.text2 = Text("Lap shadow");
		laps.TakeCareOfLoadingNextLevel = true;
		laps.NexLevelName = Results;
		lapObject.active = true;
		foreach (string name in new[] { "Lap check A", "Lap check B" })
		{
			GameObject check = Make(name, "LapCheckPoint");
			check.AddComponent<LapRecognitionCheckPoint>();
			check.active = true;
		}

		GameObject first = Make("Checkpoint 1");
		GameObject second = Make("Checkpoint 2");
		Checkpoint one = first.AddComponent<Checkpoint>();
		Checkpoint two = second.AddComponent<Checkpoint>();
		// The two checkpoints point at each other in a loop, and Scene activates them only after
		// both links are set.
		one.firstCheckpoint = true;
		one.nextCheckpoint = two;
		two.nextCheckpoint = one;
		Scene(first, second);

		for (int i = 1; i <= 3; i++)
		{
			GameObject arrow = Make("Arrow " + i, "Arrow");
			arrow.AddComponent<MeshRenderer>().material.mainTexture = new Texture2D(64, 64);
			arrow.active = true;
		}
		for (int i = 1; i <= 2; i++)
		{
			GameObject cone = Make("Cone " + i, "Cone");
			cone.AddComponent<ConeHasBeenHit>();
			cone.active = true;
		}
		Make("Arrow reset", "ArrowReset").active = true;
		GameObject stop = Make("Stop sign");
		stop.AddComponent<StopSign>();
		stop.active = true;
	}

	static void BuildResults()
	{
		GameObject fade = Make("Fade");
		fade.AddComponent<FadeStage>();
		fade.active = true;
		MakeAwardPopUp();
		MakeAchievements();
		MakeRaceTimer(true);
	}

	static void Scene(params GameObject[] objects)
	{
		foreach (GameObject go in objects) go.active = true;
	}

	/// <summary>Runs `seconds` of frames with the car moving straight ahead at `speed` metres per second.</summary>
	static void Drive(float seconds, float speed)
	{
		// The velocity stays set after Drive returns, so later scripts still read the last speed.
		car.rigidbody.velocity = car.transform.forward * speed;
		// Runs about seconds / 0.1 frames of 0.1 s each.
		for (float t = 0f; t < seconds; t += 0.1f)
		{
			// Nothing integrates Rigidbody.velocity, so the position is advanced here: 0.1 s at 30
			// m/s moves the car 3 m.
			car.transform.position = car.transform.position + car.rigidbody.velocity * 0.1f;
			Frame(0.1f);
		}
	}

	static void Frame(float seconds)
	{
		EngineLoop.RunFrame(seconds);
		// The award pop-up shows as "name - description +points" while its box is active.
		Show("Award", awardPopUp.active ? awardName.text + " - " + awardText.text + " " + awardPoints.text : "");
		Show("Points", Achievements.Instance().GetPoints().ToString());
		foreach (UILabel row in timer.ScoreSheetImage.GetComponentsInChildren<UILabel>())
			Show(row.name, row.gameObject.active ? row.text + Mark(row.name.Replace(" row", "")) : "");
		// The results level has no score sheet, lap counter, warning pop-up or instructor, so
		// these displays are read only on the course.
		if (Application.loadedLevelName != Course) return;
		foreach (UILabel row in ScoreSheet.Instance().ScoreSheetImage.GetComponentsInChildren<UILabel>())
			Show(row.name, row.gameObject.active ? row.text : "");
		Show("Lap", laps.text1.text);
		// Drops the first line, which Touch shows as Time, and joins the rest: "A\nB\nC" becomes
		// "B, C".
		Show("Lap times", timer.text1.text.Contains("\n") ? timer.text1.text.Substring(timer.text1.text.IndexOf('\n') + 1).Replace("\n", ", ") : "");
		Show("Warning", popUp.active ? popUpText.text : "");
		AudioSource voice = InstructorSounds.Instance().audio;
		Show("Instructor", voice.isPlaying ? voice.clip.name : "");
	}

	/// <summary>The check or X mark shown beside a score-sheet row.</summary>
	static string Mark(string row)
	{
		// Looks for an active check or X object whose name matches the row, under the race sheet's
		// root.
		foreach (Transform mark in timer.ScoreSheetImage.transform.root.GetComponentsInChildren<Transform>())
			if (mark.gameObject.active && (mark.name == row + " check" || mark.name == row + " x"))
				return mark.name.EndsWith("check") ? "  [check]" : "  [X]";
		return "";
	}

	/// <summary>Prints a display's text when it changes.</summary>
	static void Show(string display, string text)
	{
		string old;
		// An empty text is stored but not printed. For example, Warning "X", then "", then "X"
		// prints "X" twice.
		if (shown.TryGetValue(display, out old) && old == text) return;
		shown[display] = text;
		if (text.Length > 0) Console.WriteLine("[" + display + "] " + text);
	}

	/// <summary>The car drives through a trigger: both sides get OnTriggerEnter, as physics sends it.</summary>
	static void Touch(string name)
	{
		GameObject other = Find(name);
		other.SendMessage("OnTriggerEnter", car.collider);
		car.SendMessage("OnTriggerEnter", other.collider);
		Frame(0.02f);
		// The first line of the race timer's text is the running time.
		Show("Time", timer.text1.text.Split('\n')[0]);
	}

	static void Collide(string name, float speed)
	{
		GameObject other = Find(name);
		// The car gets the velocity forward * speed and the cone gets its negation; CarDamage adds
		// the magnitude, so both have 6 for a speed of 6.
		car.SendMessage("OnCollisionEnter", new Collision(other.collider, car.transform.forward * speed));
		other.SendMessage("OnCollisionEnter", new Collision(car.collider, car.transform.forward * -speed));
		Console.WriteLine("(the car hits " + name + ")");
		Frame(0.02f);
	}

	/// <summary>Drives into the stop sign's zone, stops there or not, and leaves it.</summary>
	static void StopSign(bool stops)
	{
		GameObject sign = Find("Stop sign");
		sign.SendMessage("OnTriggerEnter", car.collider);
		Drive(3f, stops ? 0.5f : 12f);
		// OnTriggerStay is sent once, while the velocity still holds the stop-or-run speed of 0.5
		// or 12, before the 10 m/s drive out.
		sign.SendMessage("OnTriggerStay", car.collider);
		Drive(2f, 10f);
		sign.SendMessage("OnTriggerExit", car.collider);
		Console.WriteLine(stops ? "(the car stops at the stop sign)" : "(the car runs the stop sign)");
	}

	static GameObject Find(string name)
	{
		// Searches untagged objects first, then only the four listed tags; objects tagged Player,
		// RaceTimer or Instructor are never found, and no match returns null.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Untagged"))
			if (go.name == name) return go;
		foreach (string tag in new[] { "Arrow", "Cone", "LapCheckPoint", "ArrowReset" })
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
				if (go.name == name) return go;
		return null;
	}
}
