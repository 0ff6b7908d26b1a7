/*
 * On entering a trigger below its root's height, records a totalling and activates TotalledMenu.
 */
using UnityEngine;

public class OnCollisionBringUpFailMenu : MonoBehaviour 
{
	public GameObject		TotalledMenu;
	
	void OnTriggerEnter(Collider col)
	{
		if(transform.position.y < transform.root.position.y)
		{
			Achievements.Instance().Totaling();
			TotalledMenu.SetActiveRecursively(true);
		}
	}
}
