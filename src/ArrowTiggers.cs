/*
 * When the player passes, counts the assigned arrows still tagged Arrow, meaning ones not driven
 * through, and passes that miss count to ArrowCounter.Calculate.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArrowTiggers : MonoBehaviour 
{
    public List<GameObject> arrows;
    uint missed;

	// Use this for initialization
	void Start () 
    {
        
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            foreach (GameObject arrow in arrows)
            {
                if (arrow.tag == "Arrow")
                {
                    ++missed;
                }
            }
            ArrowCounter.Calculate(missed);
            missed = 0;
        }
    }
}
