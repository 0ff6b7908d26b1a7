/*
 * Swaps the mesh material between lightOn and lightOff whenever L is pressed, flipping lightIsOn
 * before applying it.
 */
using UnityEngine;

public class HeadlightController : MonoBehaviour {
	
	public Material lightOn;
	public Material lightOff;
	
	public bool lightIsOn;
	
	private MeshRenderer mMeshRenderer;

	// Use this for initialization
	void Start () 
	{
		mMeshRenderer = GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.L))
		{
			lightIsOn = !lightIsOn;
			// The starting lightIsOn value is not applied until the first press.
			UpdateLight();
		}
	}
	
	void UpdateLight()
	{
		if(lightIsOn)
		{
			mMeshRenderer.material = lightOn;
		}
		else
		{
			mMeshRenderer.material = lightOff;
		}
	}
}
