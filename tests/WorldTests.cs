/*
 * Builds small scenes with the Scene helpers, advances them through EngineLoop, and checks
 * positions, light states, PlayerPrefs and posted form data. Lane, Car, Light and Curve build the
 * pieces the traffic and path tests share. The metrics tests point HttpClient's default proxy at a
 * loopback TcpListener, whose background task writes each request body into the static posts list
 * that the assertions then read. Tests run one at a time, which keeps posts, the static scene and
 * the proxy setting from being shared between tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class WorldTests
{
	/// <summary>
	/// Ground-plane point with y fixed at 0, so helpers and tests give only x and z.
	/// </summary>
	static Vector3 V(float x, float z) { return new Vector3(x, 0, z); }

	static PiecewiseBezier Curve(GameObject go, params Vector3[] p)
	{
		// One cubic segment whose four points are taken in order: start, start control, end
		// control, end.
		return go.Add<PiecewiseBezier>(b => b.bezierPoints = new[] { new PiecewiseBezier.BezierCurve { startPoint = p[0], startControl = p[1], endControl = p[2], endPoint = p[3] } });
	}

	// A near-straight 30 m lane along z, driven at 10 m/s.
	static BezierNode Lane()
	{
		GameObject go = Scene.Make("lane");
		PiecewiseBezier p = Curve(go, V(0, 0), V(0, 10), V(0.01f, 20), V(0, 30));
		// 22.37 mph × 0.44704 ≈ 10.0 m/s, so distances in the tests below are 10 m per second of
		// EngineLoop time.
		return go.Add<BezierNode>(n => { n.path = p; n.desiredCarSpeedMPH = 22.37f; });
	}

	static GameObject Car(BezierNode lane, float z)
	{
		GameObject car = Scene.Make("car", "Car");
		car.transform.position = V(0, z);
		// The car shares the lane's path object and starts with that lane as curLane; it stays
		// inactive until a test activates it.
		car.Add<CarAI>(c => { c.path = lane.path; c.curLane = lane; });
		return car;
	}

	static TrafficLight Light(TrafficLightState.LightState s)
	{
		GameObject go = Scene.Make("light");
		go.Add<MeshRenderer>();
		// One full cycle is 2 + 1 + 3 = 6 s. Only the green material is set, and the light-cycle
		// test checks that it is applied.
		return go.Add<TrafficLight>(l => { l.initialState = s; l.greenDuration = 2; l.yellowDuration = 1; l.redDuration = 3; l.greenMaterial = new Material(); });
	}

	[Fact]
	public void Traffic_CarWaitsAtRedLightThenDrivesOnGreen()
	{
		Scene.Fresh();
		TrafficLight light = Light(TrafficLightState.LightState.Red);
		BezierNode lane = Lane();
		GameObject node = Scene.Make("node");
		node.Add<IntersectionNode>(n => { n.trafficLight = light; n.lane1 = lane; });
		GameObject car = Car(lane, 10);
		Scene.Activate(light.gameObject, lane.gameObject, node, car);
		// Starting at z = 10 and driving unhindered at 10 m/s, the car would pass z = 29 by 1.9 s,
		// so the range 26.5–28 shows it was held short of the 30 m lane end.
		EngineLoop.Run(1.9f);
		Assert.InRange(car.transform.position.z, 26.5f, 28f);
		EngineLoop.Run(1f);
		// After one more second it has reached the lane end.
		Assert.InRange(car.transform.position.z, 29.9f, 30.1f);
	}

	[Fact]
	public void Pedestrians_PersonWaitsAtCornerUntilGreenThenCrosses()
	{
		Scene.Fresh();
		TrafficLight light = Light(TrafficLightState.LightState.Red);
		// Corners b and d sit 3 m to either side of a; the person starts at a.
		GameObject a = Scene.Make("a"), b = Scene.Make("b"), d = Scene.Make("d"), person = Scene.Make("p", "Person");
		a.transform.position = V(0, 3);
		b.transform.position = V(3, 3);
		d.transform.position = V(-3, 3);
		IntersectionCorners cb = b.Add<IntersectionCorners>(), cd = d.Add<IntersectionCorners>();
		a.Add<IntersectionCorners>(c => { c.light = light; c.possibleRoutes = new[] { cb, cd }; });
		person.Add<PersonMove>(m => m.initialNode = a);
		Scene.Activate(light.gameObject, a, b, d, person);
		EngineLoop.Run(1.5f);
		// SendMessage runs at once, so the person reaches corner a without waiting for a frame.
		a.SendMessage("OnTriggerEnter", Scene.Hit(person));
		EngineLoop.Run(0.4f);
		// At 1.9 s the light, which started red, is still in its 3 s red phase, so the person has
		// to be waiting at a.
		Assert.True((person.transform.position - a.transform.position).magnitude < 0.2f);
		EngineLoop.Run(1.5f);
		// One route is kept until the person is there, not a new pick every frame.
		Assert.True((person.transform.position - b.transform.position).magnitude < 0.2f || (person.transform.position - d.transform.position).magnitude < 0.2f);
	}

	[Fact]
	public void Scenery_HeadlightsToggleOnLAndRainEndsForPlayer()
	{
		Scene.Fresh();
		GameObject car = Scene.Make("car", "Player"), r1 = Scene.Make("r"), r2 = Scene.Make("r"), r3 = Scene.Make("r"), end = Scene.Make("end");
		Material on = new Material(), off = new Material();
		car.Add<MeshRenderer>();
		car.Add<HeadlightController>(h => { h.lightOn = on; h.lightOff = off; });
		end.Add<EndRainParticles>(e => { e.rainParticle1 = r1; e.rainParticle2 = r2; e.rainTexture = r3; });
		Scene.Activate(car, r1, r2, r3, end);
		EngineLoop.PressKey(KeyCode.L);
		// One frame after each L press lets the controller read the key.
		EngineLoop.RunFrame(0.02f);
		Assert.Same(on, car.renderer.material);
		EngineLoop.PressKey(KeyCode.L);
		EngineLoop.RunFrame(0.02f);
		Assert.Same(off, car.renderer.material);
		// Only a Player-tagged collider is used, and the three rain objects are off right after
		// the synchronous message.
		end.SendMessage("OnTriggerEnter", Scene.Hit(car));
		Assert.False(r1.active || r2.active || r3.active);
	}

	[Fact]
	public void MenuButtons_ButtonDisablesMenuCollidersAndBackRestores()
	{
		Scene.Fresh();
		GameObject menu = Scene.Make("menu"), other = Scene.Make("other"), go = Scene.Make("go"), back = Scene.Make("back");
		BoxCollider box = other.Add<BoxCollider>();
		menu.Add<MenuManager>(m => m.ToDisable = new[] { other });
		go.Add<MenuButton>();
		back.Add<MenuButton>(m => m.IsBackButton = true);
		Scene.Activate(menu, other, go, back);
		// A non-back MenuButton turns off the BoxCollider of each object listed in the
		// MenuManager; a back button turns it on again.
		go.SendMessage("OnClick");
		Assert.False(box.enabled);
		back.SendMessage("OnClick");
		Assert.True(box.enabled);
	}

	[Fact]
	public void TimeAndVersion_SavesLabelVersionAndFreezesThenRestoresTime()
	{
		Scene.Fresh();
		GameObject v = Scene.Make("v"), stop = Scene.Make("stop"), reset = Scene.Make("reset");
		v.Add<UILabel>(l => l.text = "2.1");
		v.Add<OnAwakeSaveVersion>();
		stop.Add<StopTime>();
		reset.Add<ResetTimeScale>();
		Scene.Activate(v, stop);
		// The label's text is saved when the object wakes, before any frame runs.
		Assert.Equal("2.1", PlayerPrefs.GetString("VersionNumber"));
		EngineLoop.RunFrame(0.02f);
		Assert.Equal(0f, Time.timeScale);
		// reset is activated only after StopTime has had a frame, so the zero time scale is seen
		// before ResetTimeScale sets it back to 1.
		Scene.Activate(reset);
		EngineLoop.RunFrame(0.02f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void CarSetup_AppliesSettingsToCarAndStopsItsSounds()
	{
		Scene.Fresh();
		GameObject car = Scene.Make("car", "Player"), body = Scene.Make("body", "Untagged", car), fail = Scene.Make("fail"), setup = Scene.Make("setup");
		CarControl control = car.Add<CarControl>();
		CollisionCounter cc = car.Add<CollisionCounter>();
		AudioSource engine = car.Add<AudioSource>();
		CarSettings settings = car.Add<CarSettings>();
		// The fail-menu component is on a child, so DoSetup has to reach the car's children as
		// well as the car.
		OnCollisionBringUpFailMenu total = body.Add<OnCollisionBringUpFailMenu>();
		StopAllCarSounds stop = car.Add<StopAllCarSounds>(s => { s.sounds = car.Add<CarSounds>(); s.carSoundSources = new[] { engine }; });
		CarSetup cs = setup.Add<CarSetup>(s => { s.MaxSpeed = 80; s.NumConeHitsAllowedBeforeFail = 3; s.CanFailOnHitNumberOfCones = true; s.Volume = 0.4f; s.FailMenu = s.TotalledMenu = fail; s.ESPLevel = 2; });
		Scene.Activate(car, body, setup);
		// Settings are copied from the CarSetup fields into the components of the car passed in;
		// the checks below read each one back.
		cs.DoSetup(car);
		Assert.Equal(80f, control.maxSpeed);
		Assert.True(cc.CanFail && cc.NumHitsAllowed == 3 && cc.FailMenu == fail && total.TotalledMenu == fail);
		Assert.Equal(0.4f, engine.volume);
		Assert.Equal(2f, settings.espLevel);
		stop.StopIt();
		Assert.False(stop.sounds.enabled || engine.enabled);
	}

	// Metrics: a stand-in server on a loopback port, reached as the HTTP proxy; it answers a new device id and a tab.
	static List<string> posts = new List<string>();

	/// <summary>
	/// Port 0 lets the OS pick a free loopback port. When up is false the listener is stopped at
	/// once, so requests hit a closed port. The proxy is restored in finally even if body throws.
	/// </summary>
	static void WithServer(bool up, Action body)
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		posts.Clear();
		if (!up) l.Stop();
		else Task.Run(() => { try { for (;;) using (TcpClient c = l.AcceptTcpClient()) Answer(c.GetStream()); } catch (Exception) { } });
		IWebProxy old = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		try { body(); }
		finally { HttpClient.DefaultProxy = old; l.Stop(); }
	}

	/// <summary>
	/// Reads the request headers up to the blank line, then reads exactly Content-Length characters
	/// of form body.
	/// </summary>
	static void Answer(Stream s)
	{
		StreamReader r = new StreamReader(s);
		int len = 0;
		for (string h; (h = r.ReadLine()) != "";)
			if (h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) len = int.Parse(h.Substring(15));
		char[] form = new char[len];
		r.ReadBlock(form, 0, len);
		lock (posts) posts.Add(new string(form));
		// The reply body is the number of posts received so far plus a tab: the first request gets
		// "1\t" and the second gets "2\t".
		string id = posts.Count + "\t";
		byte[] a = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nConnection: close\r\nContent-Length: " + id.Length + "\r\n\r\n" + id);
		s.Write(a, 0, a.Length);
	}

	static void Send()
	{
		// The coroutine is drained with MoveNext in a tight loop, outside EngineLoop, so its
		// yields cost no frames.
		IEnumerator e = StatStoring.SaveMetrics("Award", 1, 1);
		while (e.MoveNext()) { }
	}

	[Fact]
	public void Metrics_NewPlayerReportedAndDeviceIdStored()
	{
		Scene.Fresh();
		WithServer(true, () =>
		{
			// One frame after the tracker wakes it reports once. The server hands out id 1, and
			// the form encodes the space in the name as '+'.
			Scene.Make("tracker").Add<PlayerTracker>().gameObject.active = true;
			EngineLoop.RunFrame(0.02f);
		});
		Assert.Equal("1", PlayerPrefs.GetString("did"));
		Assert.Contains("name=New+Player", posts[0]);
	}

	[Fact]
	public void StatStoring_DidStoredOnlyFirstTime_ErrorLoggedWithoutServer_NothingSentWhenUnreachable()
	{
		Scene.Fresh();
		// The first Send stores id 1. The second answer would be "2", but did stays "1".
		WithServer(true, () => { Send(); Send(); });
		Assert.Equal("1", PlayerPrefs.GetString("did"));
		// The second post already carries the stored id as its first form field.
		Assert.StartsWith("did=1&", posts[1]);
		PlayerPrefs.DeleteAll();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		// With the port closed, the request fails and the error is printed to the console, so
		// Console.Out is captured and then put back.
		try { WithServer(false, Send); }
		finally { Console.SetOut(console); }
		Assert.Contains("www error", log.ToString());
		Assert.False(PlayerPrefs.HasKey("did"));
		// The server is up, but while reachability says NotReachable nothing is posted.
		WithServer(true, () => { Application.internetReachability = NetworkReachability.NotReachable; Send(); });
		Assert.Empty(posts);
	}

	[Fact]
	public void TrafficLightState_CyclesGreenYellowRed_FromEachStartingState()
	{
		Scene.Fresh();
		TrafficLight g = Light(TrafficLightState.LightState.Green), r = Light(TrafficLightState.LightState.Red), y = Light(TrafficLightState.LightState.Yellow);
		Scene.Activate(g.gameObject, r.gameObject, y.gameObject);
		string seen = "";
		// Twelve 0.5 s frames make 6 s, one full cycle. Each frame appends one letter per light in
		// the order g, r, y, indexing "GYR" by GetState.
		for (int i = 0; i < 12; i++)
		{
			EngineLoop.RunFrame(0.5f);
			foreach (TrafficLight l in new[] { g, r, y }) seen += "GYR"[l.GetState()];
		}
		// Column g reads G at 0.5–1.5 s, Y at 2.0–2.5 s, R at 3.0–5.5 s and G again at 6.0 s,
		// matching 2 s green, 1 s yellow and 3 s red.
		Assert.Equal("GRY GRR GRR YGR YGR RGR RGR RYG RYG RRG RRG GRY".Replace(" ", ""), seen);
		Assert.Same(g.greenMaterial, g.renderer.material);
	}

	[Fact]
	public void FourWayStop_ReleasesOneCarAtATime_OnlyOnReleasedCarsExit()
	{
		Scene.Fresh();
		GameObject stop = Scene.Make("stop", "Intersection");
		FourWayStopManager m = stop.Add<FourWayStopManager>();
		BezierNode lane = Lane();
		// a and b are cars at z = 0 on the same lane; c is a plain object with no CarAI.
		GameObject a = Car(lane, 0), b = Car(lane, 0), c = Scene.Make("c");
		GameObject[] sensors = { Scene.Make("s", "Untagged", a), Scene.Make("s", "Untagged", b), Scene.Make("s", "Untagged", c) };
		foreach (GameObject s in sensors) s.Add<IntersectionManagerOnCar>();
		Scene.Activate(stop, lane.gameObject, a, b, c);
		Scene.Activate(sensors);
		// One frame first so the cars and sensors run Start before any trigger arrives.
		EngineLoop.RunFrame(0.02f);
		Collider hit = Scene.Hit(stop);
		sensors[0].SendMessage("OnTriggerEnter", hit);
		EngineLoop.RunFrame(0.02f);
		sensors[1].SendMessage("OnTriggerEnter", hit);
		EngineLoop.RunFrame(0.02f);
		float bz = b.transform.position.z;
		// An exit from a sensor whose car was never released must not release the waiting car b.
		sensors[2].SendMessage("OnTriggerExit", hit);
		EngineLoop.Run(0.5f);
		Assert.Equal(bz, b.transform.position.z);
		// a was released first and moves more than 4 m in 0.5 s (5 m at 10 m/s), while b has not
		// moved.
		Assert.True(a.transform.position.z > bz + 4);
		sensors[0].SendMessage("OnTriggerExit", hit);
		EngineLoop.Run(0.5f);
		Assert.True(b.transform.position.z > bz + 4);
		// Once a has left, the manager is waiting for a car again.
		Assert.True(m.mWaitingForCar);
	}

	[Fact]
	public void PiecewiseBezier_SamplesAndFindsClosestPoint_ZeroOutOfRange()
	{
		Scene.Fresh();
		GameObject go = Scene.Make("path");
		go.transform.position = new Vector3(0, 2, 0);
		PiecewiseBezier p = Curve(go, V(0, 0), V(0, 2), V(2, 2), V(2, 0));
		Scene.Activate(go);
		// With weights 1, 3, 3, 1 over 8 at t = 0.5: x = (6 + 2)/8 = 1 and z = (6 + 6)/8 = 1.5,
		// and y comes from the object's height of 2.
		Assert.Equal(new Vector3(1, 2, 1.5f), p.SamplePoint(0, 0.5f));
		// At t = 0.25 the weights are 27, 27, 9, 1 over 64: x = (18 + 2)/64 = 0.3125 and z = (54 +
		// 18)/64 = 1.125.
		Assert.Equal(new Vector3(0.3125f, 2, 1.125f), p.SamplePoint(0, 0.25f));
		Assert.InRange(p.ClosestPoint(0, new Vector3(-0.0875f, 7, 1.425f)), 0.249f, 0.251f);
		// (3, −1) lies beyond the end point (2, 0), so the search ends at t = 1.
		Assert.Equal(1f, p.ClosestPoint(0, V(3, -1)));
		// Segment 1 does not exist on this single-segment path, so sampling it gives the zero
		// vector.
		Assert.Equal(Vector3.zero, p.SamplePoint(1, 0.5f));
		Assert.Equal(0f, p.ClosestPoint(-1, V(3, -1)));
		PiecewiseBezier rising = Curve(Scene.Make("rising"), Vector3.zero, new Vector3(0, 10f / 3, 10), new Vector3(0, 20f / 3, 20), new Vector3(0, 10, 30));
		// The straight line rises 10 in y over 30 in z. In full 3D the nearest t to (5, 0, 15)
		// would be 0.45, but the result is 0.5, the nearest point in x and z only, so height is
		// left out of the distance.
		Assert.InRange(rising.ClosestPoint(0, new Vector3(5, 0, 15)), 0.495f, 0.505f);
	}

	[Fact]
	public void MusicCheckBox_TogglesMusicAndMark_IgnoresOddSavedValue()
	{
		Scene.Fresh();
		GameObject music = Scene.Make("music"), mark = Scene.Make("x"), box = Scene.Make("box");
		AudioSource a = music.Add<AudioSource>(s => s.clip = Scene.Clip("song", 100));
		box.Add<MusicCheckBox>(c => { c.MusicInThisScene = a; c.XMark = mark; });
		Scene.Activate(music, mark, box);
		a.Play();
		// While the music plays, the mark stays off after the first frame.
		EngineLoop.RunFrame(0.02f);
		Assert.False(mark.active);
		box.SendMessage("OnClick");
		Assert.True(!a.isPlaying && mark.active && PlayerPrefs.GetInt("MusicStatus") == 0);
		box.SendMessage("OnClick");
		Assert.True(a.isPlaying && !mark.active && PlayerPrefs.GetInt("MusicStatus") == 1);
		PlayerPrefs.SetInt("MusicStatus", 2);
		box.SendMessage("OnClick");
		// A saved value other than 0 or 1 makes a click change nothing.
		Assert.True(a.isPlaying && !mark.active && PlayerPrefs.GetInt("MusicStatus") == 2);
	}

	[Fact]
	public void Traffic_CarDrivesTwoLaneLoopInTurn_CarDestroyRespawnsOnGivenLane()
	{
		Scene.Fresh();
		BezierNode a = Lane(), b = Scene.Make("b").Add<BezierNode>(n => n.desiredCarSpeedMPH = 22.37f);
		b.path = Curve(b.gameObject, V(0, 30), V(0, 20), V(0.01f, 10), V(0, 0));
		a.nextLane = new[] { b };
		b.nextLane = new[] { a };
		GameObject car = Car(a, 0), prefab = Scene.Make("prefab", "Car"), spawn = Scene.Make("spawn"), end = Scene.Make("end");
		prefab.Add<CarAI>();
		spawn.transform.position = V(0, 25);
		end.Add<CarDestroy>(d => { d.SpawnPos = spawn.transform; d.Prefab = prefab; d.bez = b.path; });
		Scene.Activate(a.gameObject, b.gameObject, car, spawn, end);
		string seen = "";
		// Each lane is 30 m, or 3 s at 10 m/s. After 2.5 s the car is at A25. At 5 s it has spent
		// 2 s on b (30 → 10). At 7.5 s it has spent 1.5 s on a (→ 15). At 10 s it has spent 1 s on
		// b (30 → 20).
		for (int i = 0; i < 4; i++)
		{
			EngineLoop.Run(2.5f);
			seen += (car.GetComponent<CarAI>().curLane == a ? "A" : "B") + Math.Round(car.transform.position.z);
		}
		Assert.Equal("A25B10A15B20", seen);
		end.SendMessage("OnTriggerEnter", Scene.Hit(car));
		// A zero-length frame lets the destroy and the spawn take effect.
		EngineLoop.RunFrame(0f);
		GameObject next = GameObject.FindGameObjectWithTag("Car");
		// A destroyed object compares false as a UnityEngine.Object.
		Assert.False(car);
		Assert.Same(b, next.GetComponent<CarAI>().curLane);
		EngineLoop.Run(1f);
		// The new car starts at the spawn point, z = 25, on lane b and moves 10 m toward 0 in one
		// second.
		Assert.InRange(next.transform.position.z, 14.9f, 15.1f);
	}

	[Fact]
	public void Scenery_SnowEndsRockSlideRemovedAnimationPlaysOnceSoundOnEachEnable()
	{
		Scene.Fresh();
		GameObject car = Scene.Make("car", "Player"), s1 = Scene.Make("s"), s2 = Scene.Make("s"), s3 = Scene.Make("s"), snow = Scene.Make("snow"),
			rocks = Scene.Make("rocks"), rock = Scene.Make("rock", "RockSlide"), board = Scene.Make("board"), horn = Scene.Make("horn");
		snow.Add<EndSnowTrigger>(e => { e.snowParticle1 = s1; e.snowParticle2 = s2; e.snowParticle3 = s3; });
		rocks.Add<RockDestroyer>();
		Animation anim = board.Add<Animation>(a => a.clip = new AnimationClip("pop", 1));
		board.Add<PlayAnimationAfterTimer>(p => p.TimeBeforeAnmation = 2);
		AudioSource sound = horn.Add<AudioSource>(s => s.clip = Scene.Clip("horn", 1));
		horn.Add<OnEnablePlaySound>();
		Scene.Activate(car, s1, s2, s3, snow, rocks, rock, board, horn);
		Assert.True(sound.isPlaying);
		snow.SendMessage("OnTriggerEnter", Scene.Hit(car));
		Assert.False(s1.active || s2.active || s3.active);
		// A collision with the car leaves it in place; a collision with the RockSlide-tagged rock
		// removes the rock.
		rocks.SendMessage("OnCollisionEnter", new Collision(Scene.Hit(car), Vector3.zero));
		rocks.SendMessage("OnCollisionEnter", new Collision(Scene.Hit(rock), Vector3.zero));
		EngineLoop.Run(2, 1);
		// After two 1 s frames the 2 s timer has not yet started the animation, and the 1 s horn
		// clip has ended.
		Assert.True(car && !rock && !anim.isPlaying && !sound.isPlaying);
		EngineLoop.RunFrame(1);
		Assert.True(anim.isPlaying);
		EngineLoop.Run(3, 1);
		// The animation does not start again after its 1 s clip ends.
		Assert.False(anim.isPlaying);
		horn.active = false;
		// Turning the object off and on again plays the sound again.
		horn.active = true;
		Assert.True(sound.isPlaying);
	}

	[Fact]
	public void MenuButtons_HelpHintMusicOffObjectsFadeScrollExitAndNo()
	{
		Scene.Fresh();
		PlayerPrefs.SetInt("MusicStatus", 0);
		GameObject help = Scene.Make("help"), icon = Scene.Make("icon", "Untagged", help), music = Scene.Make("music"), set = Scene.Make("set"), obj = Scene.Make("obj"),
			kid = Scene.Make("kid", "Untagged", obj), half = Scene.Make("half"), scroll = Scene.Make("scroll"), exit = Scene.Make("exit"), no = Scene.Make("no");
		TweenColor tween = help.Add<TweenColor>(t => t.enabled = false);
		UIButton button = help.Add<UIButton>();
		UISprite sprite = icon.Add<UISprite>(s => s.color = Color.black);
		help.Add<MainMenuHelpButton>();
		AudioSource song = music.Add<AudioSource>(s => s.clip = Scene.Clip("song", 100));
		music.Add<StopMusic>();
		set.Add<OnClickDisableOrEnableObjects>(o => { o.ObjectsToSet = new[] { obj }; o.ToSetThemAs = true; });
		FadeStage fade = half.Add<FadeStage>();
		half.Add<OnClickDoHalfFadeOut>();
		UIScrollBar bar = scroll.Add<UIScrollBar>(s => s.scrollValue = 0.7f);
		scroll.Add<OnClikcResetScrollBar>(s => s.scrollBar = bar);
		exit.Add<ExitButton>();
		no.Add<NoButton>(n => n.MenuToDisable = obj);
		Scene.Activate(help, icon, music, set, half, scroll, exit, no);
		song.Play();
		EngineLoop.RunFrame(0.02f);
		// Before any click, with HelpSeen unset, the help icon turns red, its tween runs and its
		// button is off. The saved MusicStatus of 0 stops the song on the first frame.
		Assert.True(tween.enabled && !button.enabled && sprite.color.r == 1 && !song.isPlaying);
		foreach (GameObject b in new[] { help, set, half, scroll, exit }) b.SendMessage("OnClick");
		// obj and its child kid were never activated, so both being active shows the click set
		// them.
		Assert.True(!tween.enabled && PlayerPrefs.HasKey("HelpSeen") && obj.active && kid.active && fade.IsFading() && bar.scrollValue == 0 && EngineLoop.QuitRequested);
		no.SendMessage("OnClick");
		Assert.False(obj.active || kid.active);
	}

	[Fact]
	public void TimeHelpers_WholeSecondsSinceStart_CompletionFreezesTime()
	{
		Scene.Fresh();
		// 1.5 s pass before t exists, so the count below starts later than the scene does.
		EngineLoop.Run(1.5f, 0.5f);
		GameObject t = Scene.Make("t"), done = Scene.Make("done");
		GUIText text = t.Add<GUIText>();
		t.Add<SomethingSillyToTest>();
		done.Add<CompletionGUIMouse>();
		t.active = true;
		EngineLoop.RunFrame(0.02f);
		EngineLoop.RunFrame(3.7f);
		// t has run 0.02 + 3.7 = 3.72 s, shown as whole seconds "3". The 5.22 s since the scene
		// started are not used.
		Assert.Equal("3", text.text);
		done.active = true;
		EngineLoop.RunFrame(0.02f);
		Assert.Equal(0f, Time.timeScale);
	}

	// Achievements in a level (PlayerPrefs kept), each award named after its field and worth 1 point.
	static Achievements Ach(string level)
	{
		// Resets only the level. PlayerPrefs are kept, so awards earned in earlier levels remain.
		EngineLoop.Reset(level);
		return Scene.Awards(1);
	}

	static string Got()
	{
		string s = "";
		foreach (var f in typeof(Achievements).GetFields())
			if (f.FieldType == typeof(Achieve) && PlayerPrefs.HasKey(f.Name)) s += f.Name + " ";
		return s;
	}

	[Fact]
	public void Achievements_CourseCallsAwardByLevelAndNumber_ShopAndTotallingAnywhere()
	{
		Scene.Fresh();
		Achievements a = Ach("Final_Accident Avoidance");
		a.HitCardbord(4, true);
		a.HitCardbord(10, true);
		a.MissedStopSign();
		a.Texts(3);
		a.HitDrunkCones(20);
		a.BuyCar(4);
		// Only these two are earned here. Calls that belong to other courses award nothing in this
		// level.
		Assert.Equal("aaUnder4 shopAllVech ", Got());
		a.HitCardbord(0, true);
		a.HitCardbord(10, false);
		a.CorrectLaneChosen();
		a.BuyCar(3);
		a.BuyPaint();
		a.Totaling();
		a.Totaling();
		a = Ach("Final_Impaired Driving");
		a.MissedStopSign();
		a.HitDrunkCones(20);
		a = Ach("Final_Sensory Overload");
		a.Texts(3);
		a.Radio(6);
		Assert.Equal("idCones20 idMissedStop soText3 soRadio6 aaHit10 aaUnder4 aaUnder2 aaNoHit aaCorrectLane shop3Vech shopAllVech shopPaint Total ", Got());
		// Thirteen awards worth 1 point each. The second Totaling call adds no second point.
		Assert.Equal(13, a.GetPoints());
	}
}
