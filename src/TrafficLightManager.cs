/*
 * At startup, links this manager to every IntersectionNode listed in the four arrays by setting
 * each node's manager field. Each listed GameObject must carry an IntersectionNode.
 */
using UnityEngine;

public class TrafficLightManager : MonoBehaviour
{
	public GameObject[] positiveZNodes;
	public GameObject[] negativeZNodes;
	public GameObject[] positiveXNodes;
	public GameObject[] negativeXNodes;
	
	// Use this for initialization
	void Start ()
	{
		// Initialize manager
		for(int i=0; i < positiveZNodes.Length; i++)
		{
			// Nothing else in this class reads these arrays after Start.
			positiveZNodes[i].GetComponent<IntersectionNode>().manager = this;
		}
		for(int i=0; i < negativeZNodes.Length; i++)
		{
			negativeZNodes[i].GetComponent<IntersectionNode>().manager = this;
		}
		for(int i=0; i < positiveXNodes.Length; i++)
		{
			positiveXNodes[i].GetComponent<IntersectionNode>().manager = this;
		}
		for(int i=0; i < negativeXNodes.Length; i++)
		{
			negativeXNodes[i].GetComponent<IntersectionNode>().manager = this;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
