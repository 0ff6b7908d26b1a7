using UnityEngine;

/// <summary>
/// Base type for path nodes, with no behaviour of its own.
/// </summary>
public class PathNode : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
