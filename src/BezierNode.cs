using UnityEngine;

/// <summary>
/// A lane node that links to next, left and right lanes and carries speed and stopping settings
/// along its curve.
/// </summary>
public class BezierNode : PathNode {

    public BezierNode[] nextLane;
    public BezierNode leftLane;
    public BezierNode rightLane;
    public PiecewiseBezier path;
    public bool shouldStopAtEnd;

    public float desiredCarSpeedMPH = 30;

    public bool slowDownAtEnd = false;
    public float slowDownSpeedMPH = 20;
    /// <summary>
    /// These are fractions of the path, from 0 to 1.
    /// </summary>
    public float startSlowPercentage = 0.8f;
    public float startStopPercentage = 0.9f;

    bool isAtALight = false; //boolean value for if the node lane is at a light

    public void SetLight(bool input) //sets if the lane is at a light
    {
        this.isAtALight = input;
    }

    public bool IsAtLight() //returns if the lane is at a light
    {
        return this.isAtALight;
    }
}
