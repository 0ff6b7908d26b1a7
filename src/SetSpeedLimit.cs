using UnityEngine;

public class SetSpeedLimit : MonoBehaviour 
{
    public float newSpeedLimit = 45.0f;
	
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            // The player needs a MinSpeed component, otherwise this call fails.
            col.GetComponent<MinSpeed>().Speedlimit = newSpeedLimit;
        }
    }
}
