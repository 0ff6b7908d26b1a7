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
