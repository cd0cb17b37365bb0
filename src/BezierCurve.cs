/*
 * Holds the control points of a Bezier curve of any degree and evaluates it in Bernstein form,
 * summing one term per point through recursion.
 */
using UnityEngine;
using System;

[Serializable]
public class BezierCurve {

	public Vector3[] points;

	/// <summary>
	/// Points are stored as start, control, end, which makes a quadratic curve.
	/// </summary>
	public BezierCurve(Vector3 Start, Vector3 End, Vector3 Point)
	{
		points = new Vector3[3];
		points[0] = Start;
		points[1] = Point;
		points[2] = End;
	}
	public BezierCurve(Vector3[] _points)
	{
        points = _points;
	}
	
	public Vector3 GetPoint(int index)
	{
		if (index < points.Length && index >= 0)
			return points[index];
		else throw new AccessViolationException();
	}
	
	public void SetPoint(int index, Vector3 value)
	{
		if (index < points.Length && index >= 0)
			points[index] = value;
		else throw new AccessViolationException();
	}
	
	public Vector3 GetPointAt(float t)
	{
		return Depth(t, 0);
	}
	/// <summary>
	/// Adds the term for point depthIndex, C(n,i)(1-t)^(n-i)t^i, to the terms of all later points;
	/// for three points at t=0.5 the weights come out as 0.25, 0.5 and 0.25.
	/// </summary>
	Vector3 Depth(float t, int depthIndex)
	{
			long floor = points.Length - 1;
			long index = depthIndex;
			long depth = floor;

			if (depthIndex < 0 || depthIndex > floor)
				throw new IndexOutOfRangeException();

			if (depthIndex < floor)
			{
				return GetBinCoeff(depth, index) * Mathf.Pow(1 - t, depth - index) * Mathf.Pow(t, index) * points[depthIndex] + Depth(t, depthIndex + 1);
			}
			else
			{
				return GetBinCoeff(depth, index) * Mathf.Pow(1 - t, depth - index) * Mathf.Pow(t, index) * points[depthIndex];
			}
	}
	/// <summary>
	/// Multiplies and divides in turn so that each step stays an integer; N=4, K=2 gives 4, then
	/// 12/2 = 6.
	/// </summary>
	public static long GetBinCoeff(long N, long K)
	{
		long result = 1;
		if (K > N)
			return 0;
		
		for (long i = 1; i <= K; i++)
		{
			result *= N--;
			result /= i;
		}
		
		return result;
	}

    void Draw()
    {
		Gizmos.color = Color.cyan;
		foreach (Vector3 p in points)
		{
			Gizmos.DrawSphere(p, 100.0f);
		}

		float i_Step = 0.01f;
		float i_t = 0.0f;
		if (points.Length > 1)
		{
            Vector3 old = points[0];
			while (i_t < 1.0f)
			{
				i_t += i_Step; //Go along the sample
                Vector3 current = GetPointAt(i_t);
                Gizmos.DrawLine(old, current);
			}
		}
    }
}
