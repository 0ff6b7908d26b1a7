using System;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds a scene as a scene file would: objects inactive while their fields are set, then activated.</summary>
static class Scene
{
	/// <summary>A fresh scene in the given level, with empty PlayerPrefs; metrics go to a closed local port.</summary>
	public static void Fresh(string level = "")
	{
		System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:9");
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		EngineLoop.Reset(level);
		PlayerPrefs.DeleteAll();
	}

	/// <summary>An inactive object; Activate it once its components are set.</summary>
	public static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>Achievements and its award pop-up, awake in the current scene: each award named after its field and
	/// worth `points`, skid tiers Skid1-3 at 5, 10 and 15 skids. Awards are not reported (no network).</summary>
	public static Achievements Awards(int points = 10, Action<Achievements> set = null)
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		GameObject s = Make("show"), pop = Make("pop", parent: s), go = Make("ach");
		s.Add<ShowAchivement>(c => { c.PopUp = pop; c.NameLabel = pop.Add<UILabel>(); c.DescriptionLabel = pop.Add<UILabel>(); c.PointsLabel = pop.Add<UILabel>(); });
		Achievements a = go.Add<Achievements>(c =>
		{
			foreach (System.Reflection.FieldInfo f in typeof(Achievements).GetFields())
				if (f.GetValue(c) is Achieve x) { x.achievementName = f.Name; x.pointWorth = points; }
			for (int i = 1; i < 4; i++) c.SkidOverals.Add(new SkidOverallAcheivement { achievementName = "Skid" + i, numberToUnlock = 5 * i, pointWorth = points });
			if (set != null) set(c);
		});
		Activate(s, go);
		return a;
	}

	/// <summary>The instructor, tagged Instructor with its AudioSource, awake; Start runs on the next frame.</summary>
	public static InstructorSounds Instructor(Action<InstructorSounds> set = null)
	{
		GameObject go = Make("instructor", "Instructor");
		go.Add<AudioSource>();
		InstructorSounds s = go.Add(set);
		go.active = true;
		return s;
	}

	public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	/// <summary>Activates the objects in order, as a loaded scene wakes its objects.</summary>
	public static void Activate(params GameObject[] objects)
	{
		foreach (GameObject go in objects) go.active = true;
	}

	public static Collider Hit(GameObject go)
	{
		return go.GetComponent<Collider>() ?? go.AddComponent<Collider>();
	}

	public static AudioClip Clip(string name, float length = 1f)
	{
		return new AudioClip(name, length);
	}
}
