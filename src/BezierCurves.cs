/*
 * Builds a closed loop of cubic Bezier segments through a list of 2D points and samples positions
 * on it. The constructor or SwapPath copies the points and derives two handles per point.
 * CalculateRelativeLength must run before EvaluateRelative, because it fills the per-segment
 * length and start-offset tables that the lookup reads. Evaluate takes a segment index plus
 * fraction; EvaluateRelative takes a distance along the loop.
 */
using UnityEngine;

public class BezierCurves {

	private Vector2[] pathPoints;   
	
	//The tangents to our path
	private Vector2[] inTangents;	
	private Vector2[] outTangents; 
	
	private float[] relativeLength;
	private float[] relativePos;
	
	/// <summary>
	/// Index of the last point; the segment starting at c wraps back to point 0.
	/// </summary>
	private int c;
	
	public BezierCurves(ref Vector2[] path)
	{
	    pathPoints = new Vector2[path.Length];
		path.CopyTo(pathPoints, 0);
		
		inTangents = new Vector2[path.Length];
		outTangents = new Vector2[path.Length];
			
		c = pathPoints.Length-1;
		
		CalculateTangents();
	}
	
	public BezierCurves(int curves){
		pathPoints = new Vector2[curves];
		inTangents = new Vector2[curves];
		outTangents = new Vector2[curves];
		c = curves-1;
	}
	
	public void SwapPath(ref Vector2[] path)
	{
	    //copy the path into our points
	    path.CopyTo(pathPoints, 0);
		
		//Calculate the tangents to our path
		CalculateTangents();
	}
	
	private void CalculateTangents()
	{
	    for(int i=0; i<= c; i++)
	    {
	        //find the previous and next point for each point on our path
	        Vector2 prev = i!=0?pathPoints[i-1]:pathPoints[c];
	        Vector2 cur = pathPoints[i];
	        Vector2 next = i!=c?pathPoints[i+1]:pathPoints[0];
			
			Vector2 inTangent = cur + (prev - cur)*.5f;
			Vector2 outTangent = next + (cur - next)*.5f;
			
			// Shifts both handles by the gap between their midpoint and cur so they sit in line
			// around cur; e.g. prev (0,0), cur (2,2), next (4,0) gives handles (1,1) and (3,1),
			// mid (2,1), diff (0,-1), final (1,2) and (3,2).
			Vector2 mid = outTangent + (inTangent - outTangent) * .5f;
			Vector2 diff = mid-cur;
			inTangents[i] = inTangent - diff;
			outTangents[i] = outTangent - diff;
	    }
	}
	
	public float CalculateRelativeLength(){
		float length = 0;
		relativeLength = new float[c+1];
		relativePos = new float[c+1];
		for(int i = 0; i <= c; i++){
			int next = i!=c?i+1:0;
			Vector2 a = pathPoints[i];
			Vector2 aTan = outTangents[i];
			Vector2 b = pathPoints[next];
			Vector2 bTan = inTangents[next];
			// Approximates the segment length by its control polygon a, aTan, bTan, b, which is at
			// least the true arc length.
			float l = (a-aTan).magnitude + (aTan-bTan).magnitude + (bTan - b).magnitude;
			relativeLength[i] = l;
			relativePos[i] = length;
			length += l;
		}
		return length;
	}
	
	public void ScaleTangents(int i, float scale){
		Vector2 p = pathPoints[i];
		Vector2 diff = inTangents[i] - p;
		float mag = diff.magnitude * scale;
		inTangents[i] = p + diff.normalized * mag;
		
		diff = outTangents[i] - p;
		mag = diff.magnitude * scale;
		outTangents[i] = p + diff.normalized * mag;
	}
	
	public void EvaluateRelative(float at, out Vector2 res) {
		int n = 1;
		
		// Picks the first segment whose start offset exceeds at; if none does, the loop ends with
		// n = c+1 and the last, wrapping segment is used.
		for(n = 1; n<= c; n++){
			if(at < relativePos[n]){
				evaluate(n-1, (at - relativePos[n-1]) / relativeLength[n-1], out res);
				return;
			}
		}
		
		evaluate(n-1, (at - relativePos[n-1]) / relativeLength[n-1], out res);
	}
	
	public void Evaluate(float at, out Vector2 res) {
		// get finite part of at, this is the array element
		int i = Mathf.FloorToInt(at);
		// get the fractional part of at, this is the % from start to finish of the curve
		float u = at - i;
		
		evaluate(i, u, out res);
	}
	
	private void evaluate(int i, float p, out Vector2 res) {
		int next = i!=c?i+1:0;
		Vector2 a = pathPoints[i];
		Vector2 at = outTangents[i];
		Vector2 bt = inTangents[next];
		Vector2 b = pathPoints[next];
		
		Vector2 ab = Vector2.Lerp(a, at, p);
		Vector2 bot = Vector2.Lerp(at, bt, p);
		Vector2 bb = Vector2.Lerp(bt, b, p);
		
		Vector2 abbot = Vector2.Lerp(ab, bot, p);
		Vector2 botbb = Vector2.Lerp(bot, bb, p);
		
		res = Vector2.Lerp(abbot, botbb, p);
	}
}
