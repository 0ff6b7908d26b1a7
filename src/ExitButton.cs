using UnityEngine;

public class ExitButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Quits the application when clicked; has no effect when running in the editor.
	/// </summary>
	void OnClick () {
		Application.Quit();
	}
}
