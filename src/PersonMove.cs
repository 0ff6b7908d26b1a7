using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Walk moves the body with MovePosition, so a Rigidbody must be present.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class PersonMove : MonoBehaviour {

    public GameObject initialNode;										//The node to navigate to
    Vector3 route;                                                      //Where the person is heading
    bool isWalking = true;                                              //Should the person be walking
    bool isAvoiding;                                                    //Has the person hit something, then set to true in OnCollisionEnter
    float walkspeed = 3f;                                               //units/sec
    float lookSpeed = 10f;
    float MOE = 0.2f;                                                   //MarginOfError
    Vector3 direction = Vector3.zero;                                   //What direction we got from what we ran into
    float avoidtimer = 4f;                                              //How long should the person take to change direction
    List<Collider> avoidingColliders;                                   //Colliders we are stuck on
    float timer;
    TrafficLight currentLight;                                          //Stores the light we are reading from
    Transform myTransform;
    Rigidbody myRigidbody;

    void Start() {
        avoidingColliders = new List<Collider>();
        myTransform = transform;
        myRigidbody = transform.rigidbody;
        route = initialNode.transform.position;
    }


    /// <summary>
    /// Walking resumes when the stored light reports state 0 or when no light is set; nothing in
    /// this method sets isWalking to false.
    /// </summary>
    void FixedUpdate() {

        //Check the traffic light
        if (currentLight != null) {
            if (currentLight.GetState() == (int)TrafficLightState.LightState.Green) {
                isWalking = true;
            }
        }
        else {
            isWalking = true;
        }

       
        //Are we moving? What state are we in
        if (isWalking) {
            
            //Whats our current distance from our loc
            Vector3 distance = route - transform.position;
            

            //Check our distance
            if (distance.magnitude > MOE) {
                
                //We need to avoid
                if (isAvoiding) {
                    //We have something to avoid
                    timer -= Time.deltaTime;

                    //Reset timer
                    if (timer <= 0) {
                        // Avoid runs on the first tick after a hit because the timer starts at
                        // zero, then once every avoidtimer seconds while still blocked.
                        Avoid();
                        timer = avoidtimer;
                    }
                    // While avoiding, the person faces the deflected direction rather than the
                    // route.
                    LookAt(direction + myTransform.position);
                }
                //We are fine navigating
                else {
                    LookAt(route);
                }

                // The move uses the direction that LookAt or Avoid last wrote, so LookAt has to
                // run before this line each tick.
                Walk(direction);
            }
        }

        // The ray is drawn on every tick, including ticks spent waiting at a light.
        Debug.DrawRay(myTransform.position, direction * walkspeed, Color.magenta);
    }



    void Walk(Vector3 dir) {
        myRigidbody.MovePosition(myTransform.position + dir * walkspeed * Time.deltaTime);
    }

    public void SetWalking(bool setting) {
        isWalking = setting;
    }

    public void SetRoute(Vector3 newRoute, TrafficLight newLight) {
        route = newRoute;
        currentLight = newLight;
    }

    public Vector3 GetRoute() {
        return route;
    }


    /// <summary>
    /// The direction is flattened to the ground plane, so a target straight above or below gives a
    /// zero vector.
    /// </summary>
    public void LookAt(Vector3 pos) {
        //Get where we want to look
        direction = pos - myTransform.position;
        direction.y = 0;
        direction.Normalize();


        //Do the look
        Quaternion look = Quaternion.LookRotation(direction);
        
        // Slerp with lookSpeed times the frame delta turns the person about a fifth of the way per
        // 0.02 s step.
        myTransform.rotation = Quaternion.Slerp(myTransform.rotation, look, lookSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Each blocking collider in turn bends the current direction, so with several colliders the
    /// last one in the list wins.
    /// </summary>
    void Avoid() {

        foreach (Collider col in avoidingColliders) {

            //Get our normalized normal
            RaycastHit hit;
            Physics.Raycast(myTransform.position, col.transform.position - myTransform.position, out hit);
            Vector3 norm = hit.normal;
            norm.y = 0;
            norm.Normalize();


            //Do some vector math to get our new direction
            direction = Vector3.Cross(Vector3.Cross(norm, direction), norm);
            direction.Normalize();
            
        }
    }
   

    void OnCollisionExit(Collision col) {

        if (avoidingColliders.Contains(col.collider)) {
            avoidingColliders.Remove(col.collider);
           
            //Reset flags incase it was the last collider
            if (avoidingColliders.Count == 0) {   
                isAvoiding = false;
                // Zeroing the timer makes the next collision trigger Avoid immediately.
                timer = 0;
            }
            
        }
    }

    void OnCollisionEnter(Collision col) {

        // Only cars and the player start avoidance; other collisions are ignored.
        if (col.transform.tag == "Car" || col.transform.tag == "Player") {
            
            // The Contains check keeps a collider from being listed twice across repeated enter
            // events.
            if (!avoidingColliders.Contains(col.collider)) {
                isAvoiding = true;
                avoidingColliders.Add(col.collider);
            }
            

        }
    }



}
