using UnityEngine;

/// <summary>
/// Drives a traffic car along its lane's path, slowing for a yellow and waiting at a red light,
/// then on to a random next lane.
/// </summary>
public class CarAI : MonoBehaviour
{
	public PiecewiseBezier path;
	public BezierNode curLane;
	int segment;
	float t;
	bool halted;

	/// <summary>
	/// Starts from the point of the path nearest to the car.
	/// </summary>
	void Start()
	{
		float best = float.MaxValue;
		for(int i = 0; i < path.bezierPoints.Length; i++)
		{
			float ti = path.ClosestPoint(i, transform.position);
			float dist = (path.SamplePoint(i, ti) - transform.position).sqrMagnitude;
			if(dist < best)
			{
				best = dist;
				segment = i;
				t = ti;
			}
		}
	}

	void Update()
	{
		if(halted)
		{
			return;
		}
		float mph = curLane.desiredCarSpeedMPH;
		if(curLane.slowDownAtEnd && Progress() >= curLane.startSlowPercentage)
		{
			mph = curLane.slowDownSpeedMPH;
		}
		float left = mph / 2.237f * Time.deltaTime;
		Vector3 from = path.SamplePoint(segment, t);
		// Steps along the curve in small pieces, so the distance driven does not depend on how
		// the segment is parameterised.
		while(left > 0.0f)
		{
			if(curLane.shouldStopAtEnd && Progress() >= curLane.startStopPercentage)
			{
				break;
			}
			if(t >= 1.0f)
			{
				if(!NextSegment())
				{
					break;
				}
				from = path.SamplePoint(segment, t);
			}
			float next = Mathf.Min(t + 0.02f, 1.0f);
			Vector3 to = path.SamplePoint(segment, next);
			float step = (to - from).magnitude;
			if(step > left)
			{
				next = t + (next - t) * left / step;
				to = path.SamplePoint(segment, next);
				step = left;
			}
			left -= step;
			t = next;
			from = to;
		}
		transform.position = path.SamplePoint(segment, t);
		Vector3 dir = path.SampleDerivative(segment, t);
		if(dir.sqrMagnitude > 0.0f)
		{
			transform.forward = dir;
		}
	}

	/// <summary>
	/// The fraction of the path's segments driven.
	/// </summary>
	float Progress()
	{
		return (segment + t) / path.bezierPoints.Length;
	}

	/// <summary>
	/// Moves to the next segment, or at the end of the path onto a random next lane. Returns false
	/// when there is none.
	/// </summary>
	bool NextSegment()
	{
		if(segment + 1 < path.bezierPoints.Length)
		{
			segment++;
			t = 0.0f;
			return true;
		}
		if(curLane.nextLane.Length == 0)
		{
			return false;
		}
		curLane = curLane.nextLane[Random.Range(0, curLane.nextLane.Length)];
		path = curLane.path;
		segment = 0;
		t = 0.0f;
		return true;
	}

	public void HaltMovement()
	{
		halted = true;
	}

	public void ContinueMovement()
	{
		halted = false;
	}
}
