/*
 * Component whose Start step is empty, so it adds no behaviour.
 */
using UnityEngine;

public class OnStartEnableMouse : MonoBehaviour {
	
	void Start () 
	{
	}
	
}
