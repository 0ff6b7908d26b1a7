/*
 * Reports this trigger's ID to the GoingBackWardsManager on the root object when the player
 * enters; the root must carry that manager.
 */
using UnityEngine;

public class GoingBackWardsTrigger : MonoBehaviour
{

    public int ID = -1;
    void OnTriggerEnter( Collider col )
    {
        if( col.gameObject.tag == "Player" )
        {
            transform.root.gameObject.GetComponent<GoingBackWardsManager>().HitTrigger( ID );            
        }
    }

}
