using UnityEngine;

//  Finds the closest point on a Bezier curve segment from a test point.
//
//  Also contains methods to sample a cubic bezier curve.

public class PiecewiseBezier : MonoBehaviour
{
	
	
	
	[System.Serializable]
	public class BezierCurve
    {
		public Vector3 startPoint = Vector3.zero;
		public Vector3 startControl = Vector3.zero;
		public Vector3 endPoint = Vector3.zero;
		public Vector3 endControl = Vector3.zero;
	}
    public BezierCurve[] bezierPoints;

    /// <summary>
    /// Caps recursion in FindRoots; at this depth the interval midpoint is taken as the root.
    /// </summary>
    private const int MAXDEPTH = 32;	// Maximum depth for recursion loop.	
	private const int DEGREE = 3;		// Cubic Bezier curve	
	private const int W_DEGREE = 5;		// Fifth-degree Bezier equation	

    /// <summary>
    /// 2^-33, about 1.16e-10; the flatness width must fall below this before a root is accepted.
    /// </summary>
    static float EPSILON = Mathf.Pow(2.0f, -33);   // Flatness control value .

    /// <summary>
    /// Returns Vector3.zero for an out-of-range segment. The curve is evaluated in XZ only, and y
    /// is replaced by this object's height.
    /// </summary>
    public Vector3 SamplePoint(int segment, float t)
    {
        if (segment < bezierPoints.Length && segment >= 0)
        {
            var V = new Vector3[4];
            V[0] = bezierPoints[segment].startPoint;
            V[1] = bezierPoints[segment].startControl;
			V[2] = bezierPoints[segment].endControl;
			V[3] = bezierPoints[segment].endPoint;
            // Null arrays make Bezier skip writing the split halves.
            Vector3[] Left = null, Right = null;	// Dummy arrays.
			
            return Bezier(ref V, DEGREE, t, ref Left, ref Right) + Vector3.up * transform.position.y;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Derivative of the cubic with respect to t. Unlike the sample methods it has no bounds check
    /// and keeps y.
    /// </summary>
    public Vector3 SampleDerivative(int segment, float t)
    {
        return -3 * Mathf.Pow((1 - t), 2) * this.bezierPoints[segment].startPoint
            + 3 * (Mathf.Pow((1 - t), 2) - 2 * t * (1 - t)) * this.bezierPoints[segment].startControl
            + 3 * (2 * t * (1 - t) - t * t) * this.bezierPoints[segment].endControl
                + 3 * t * t * this.bezierPoints[segment].endPoint;
    }
    
    // Public methods:
    //   ClosestPoint() - find closest point on this Piecewise Bezier curve to external point
    
    public float ClosestPoint(int segment, Vector3 position)
    {
        if (segment >= bezierPoints.Length || segment < 0)
        { return 0.0f; }

        // Heights are flattened so lane distance ignores slope.
        position.y = 0;
        var V = new Vector3[4];
        V[0] = bezierPoints[segment].startPoint;
		V[0].y = 0;
        V[1] = bezierPoints[segment].startControl;
		V[1].y = 0;
		V[2] = bezierPoints[segment].endControl;
		V[2].y = 0;
		V[3] = bezierPoints[segment].endPoint;
		V[3].y = 0;
        double[] t_candidate = new double[W_DEGREE];	// Possible solution roots
        Vector3[] w;
        // The quintic uses the flattened points, so y does not enter its dot products.
        ConvertToBezier(position, new BezierCurve { startPoint = V[0], startControl = V[1], endControl = V[2], endPoint = V[3] }, out w);
        int n_solutions = FindRoots(ref w, W_DEGREE, out t_candidate, 0);

        // Compare the original point position with roots found    

        Vector3 X;
        // Both endpoints are tested too, since the nearest point can lie at an end with no root
        // there.
        X = bezierPoints[segment].startPoint;
		X.y = 0;
        double dist = (position - X).sqrMagnitude;
        float t = 0.0f;
        var Left = new Vector3[W_DEGREE + 1];
        var Right = new Vector3[W_DEGREE + 1];	// Dummy arrays.

        for (int i = 0; i < n_solutions; i++)
        {
            Vector3 Q = Bezier(ref V, DEGREE, (float)t_candidate[i], ref Left, ref Right); // Convert intersection value back to be in Bezier Curve Space
            double dist_temp = (position - Q).sqrMagnitude;
            if (dist_temp < dist)
            {
                dist = dist_temp;
                t = (float)t_candidate[i];
            }
        }

        X = bezierPoints[segment].endPoint;
		X.y = 0;
        double dist_new = (position - X).sqrMagnitude;
        if (dist_new < dist)
        {
            dist = dist_new;
            t = 1.0f;
        }
        return t;
    }
    
	
	// Converts the point-to-curve distance problem into a 5th-degree Bezier equation
	private void ConvertToBezier(Vector3 pos, BezierCurve cubic, out Vector3[] fifthOrder)
	{
		fifthOrder = new Vector3[6];
		
		Vector3[] cubicIntersections = new Vector3[4];		// 3rd order, 4 Points
		// Three derivative control points times four offsets give a product of degree 5.
		Vector3[] cubicDerivatives = new Vector3[3];		// Devrivative (Which will boost the Bezier up to 5th order, 6 Points)
		double[,] cdotp = new double[3, 4];					// Dot product of cubic intersections multiplied by cubic derivatives
		
		// These are products of binomial weights divided by C(5, i+j); for example j=1, i=1 gives
		// 3*2/10 = 0.6.
		double[,] pascals_triangle = new double[,] { 
			{1.0, 0.6, 0.3, 0.1}, 
			{0.4, 0.6, 0.6, 0.4}, 
			{0.1, 0.3, 0.6, 1.0}
		};
		
		
		cubicIntersections[0] = cubic.startPoint - pos;
		cubicIntersections[1] = cubic.startControl - pos;
		cubicIntersections[2] = cubic.endControl - pos;
		cubicIntersections[3] = cubic.endPoint - pos;
		
		cubicDerivatives[0] = (cubic.startControl - cubic.startPoint) * 3.0f;
		cubicDerivatives[1] = (cubic.endControl - cubic.startControl) * 3.0f;
		cubicDerivatives[2] = (cubic.endPoint - cubic.endControl) * 3.0f;
		
		for(int i = 0; i <= 2; i++)
		{
			for(int j = 0; j <= 3; j++)
			{
				cdotp[i,j] = Vector3.Dot(cubicDerivatives[i], cubicIntersections[j]);
			}
		}
		
		
		for (int i = 0; i <= W_DEGREE; i++)
		{
			fifthOrder[i] = new Vector3(0.0f, 0.0f, 0.0f);
			fifthOrder[i].z = 0.0f; 
			// The x values are spread evenly, i/5, so x holds the t parameter of each control
			// point and z holds the value.
			fifthOrder[i].x = i/(W_DEGREE + 0.0f);
		}
		
		int n = DEGREE;
		int m = DEGREE - 1;
		for (int k = 0; k <= n + m; k++) 
		{
			int lb = Mathf.Max(0, k - m);
			int ub = Mathf.Min(k, n);
			for (int i = lb; i <= ub; i++) 
			{
				int j = k - i;
				// Each i+j from 0 to 5 sums every matching pair; k caps i at 3 and j at 2.
				fifthOrder[i + j].z += (float)(cdotp[j,i] * pascals_triangle[j,i]);
			}
		}
		
	}
	
	// Given a 5th-degree equation in Bernstein-Bezier form, find
	// all of the roots in the interval [0, 1].  
	// Returns the number of roots found, with their t values stored in t.
	private static int FindRoots(ref Vector3[] w, int degree, out double[] t, int depth)
	{
		int i;
		
		Vector3[] Left = new Vector3[W_DEGREE + 1], Right = new Vector3[W_DEGREE + 1];	// New left and Right control points for Hull
		int left_count, right_count;
		double[] left_t = new double[W_DEGREE + 1], right_t = new double[W_DEGREE + 1];
		
		// Five slots are enough for a quintic, which has at most five real roots.
		t = new double[W_DEGREE];
		
		switch (CrossingCount(ref w, degree)) 
		{
			case 0: 
				{ 
					// No solutions here
					return 0;
				}
			case 1: 
				{ 
					// Unique solution
					// Stop recursion when the tree is deep enough
					if (depth >= MAXDEPTH) 
					{
						// At maximum depth the interval midpoint is returned, averaging the t
						// values of the end control points.
						t[0] = (w[0].x + w[W_DEGREE].x) / 2.0f;
						return 1;
					}
					if (ControlPolygonFlatEnough(ref w, degree) != 0) 
					{
						t[0] = ComputeXIntercept(ref w, degree);
						return 1;
					}
					break;
				}
		}
		// Otherwise, solve recursively after subdividing the control polygon
		Bezier(ref w, degree, 0.5f, ref Left, ref Right);						// New left and right control points
		left_count  = FindRoots(ref Left,  degree, out left_t,  depth + 1);		// Solve for left curve's roots
		right_count = FindRoots(ref Right, degree, out right_t, depth + 1);		// Solve for right curve's roots
		for (i = 0; i < left_count; i++) 
		{
			t[i] = left_t[i];
		}
		for (i = 0; i < right_count; i++) 
		{
			t[i + left_count] = right_t[i];
		}
		
		return (left_count + right_count);
	  
	}

	// Count the amount of times the control points cross the X axis (Z axis in 3D Space)
	private static int CrossingCount(ref Vector3[] V, int degree)
	{
		int i;
		// Sign changes in the control polygon bound the curve's root count from above, so zero
		// crossings prove there is no root.
		int n_crossings = 0;	 					// Number of times the "control polygon" crosses the 0 axis
		int sign, old_sign;							// Sign of coefficients
	 
		// Mathf.Sign returns 1 for zero, so a zero coefficient counts as positive.
		old_sign = (int)Mathf.Sign(V[0].z);
		for (i = 1; i <= degree; i++) 
		{
			sign = (int)Mathf.Sign(V[i].z);
			if (sign != old_sign) n_crossings++;
			old_sign = sign;
		}
		return n_crossings;
	}
	
	// Check if the control polygon of a Bezier curve is flat enough for recursive subdivision 
	// to bottom out.  
	private static int ControlPolygonFlatEnough(ref Vector3[] V, int degree)
	{	
		int i;
		
		// Implicit equation for line connecting first and last control points
		double a = V[0].z - V[degree].z;
		double b = V[degree].x - V[0].x;
		double c = V[0].x * V[degree].z - V[degree].x * V[0].z;
	     
		double max_distance_above = 0.0;
		double max_distance_below = 0.0;
	    
		for (i = 1; i < degree; i++) 
		{
			// Find the largest distance from the control points to that line
			double distance = a * V[i].x + b * V[i].z + c;
			if (distance > max_distance_above)
			{
				max_distance_above = distance;
			}
			else if (distance < max_distance_below) 
			{
				max_distance_below = distance;
			}
		}
	     
		// Implicit equation for zero line
		double a1 = 0.0;
		double b1 = 1.0;
		double c1 = 0.0;
		
		// Intercept of bounding box with the "above" line
		double a2 = a;
		double b2 = b;
		double c2 = c - max_distance_above;
		double det, dInv;
		// With a1=0 and b1=1, det reduces to -a, which is zero when both end values of z are
		// equal.
		det = a1 * b2 - a2 * b1;
		dInv = 1.0 / det;
		double intercept_1 = (b1 * c2 - b2 * c1) * dInv;
		
		// Intercept of bounding box with the "below" line
		c2 = c - max_distance_below;
		det = a1 * b2 - a2 * b1;
		dInv = 1.0 / det;
		double intercept_2 = (b1 * c2 - b2 * c1) * dInv;
	    
		// Compute intercepts of bounding box
		double left_intercept  = Mathf.Min((float)intercept_1, (float)intercept_2);
		double right_intercept = Mathf.Max((float)intercept_1, (float)intercept_2);
		
		double error = right_intercept - left_intercept;
		
		return (error < EPSILON) ? 1 : 0;
	}
	
	// Calculate intercept of control point against the x axis to find the root t (Z axis when in 3D space)
	private static double ComputeXIntercept(ref Vector3[] V, int degree)
	{
		// Implicit equation for X-Axis
		double a = 1.0;
		double b = 0.0;
	    
		// Implicit equation for root line
		double dx = V[degree].x - V[0].x;
		double dz = V[degree].z - V[0].z;
		double X_0 = V[0].x;
		double Y_0 = V[0].z;
	    
		double det = dx * b - dz * a;
		double dInv = 1.0/det;
		// This is where the chord from the first to the last control point meets z = 0, in t
		// units.
		double x = (dx * Y_0 - dz * X_0) * dInv;
		double t = 0.0 + a * x;
	    
		return t;
	}
	
	private static Vector3 Bezier(ref Vector3[] V, int degree, float t, ref Vector3[] Left, ref Vector3[] Right)
	{
		int i, j;		
		// Sized for degree 5, so this serves both the cubic and the quintic. Only x and z are
		// interpolated, so y of the result is 0.
		Vector3[,] Vtemp = new Vector3[degree + 1,W_DEGREE + 1];
		for (j =0; j <= degree; j++) 
		{
			Vtemp[0,j] = V[j];
		}
		for (i = 1; i <= degree; i++) 
		{
			for (j =0 ; j <= degree - i; j++) 
			{
				Vtemp[i,j].x = (1.0f - t) * Vtemp[i-1,j].x + t * Vtemp[i-1,j+1].x;
				Vtemp[i,j].z = (1.0f - t) * Vtemp[i-1,j].z + t * Vtemp[i-1,j+1].z;
			}
		}
		if (Left != null) 
		{
			for (j = 0; j <= degree; j++) 
			{
				Left[j] = Vtemp[j,0];
			}
		}
		if (Right != null)
		{
			for (j = 0; j <= degree; j++)
			{
				// Right takes the last control point of each de Casteljau level, giving the upper
				// half of the split.
				Right[j] = Vtemp[degree-j,j];
			}
		}
		
		return Vtemp[degree,0];
	}
	
	void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        for( int i = 0; i < bezierPoints.Length; i++)
        {
            // Draws each segment as 60 straight pieces.
            for (int j = 0; j < 60; j++)
            {
                Gizmos.DrawLine(SamplePoint(i, j * 1.0f/ 60.0f), SamplePoint(i, (j + 1) * 1.0f / 60.0f));
            }
        }
	}
}
