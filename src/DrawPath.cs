/*
 * Turns a fixed list of 42 coordinate pairs into world points, then samples a Catmull-Rom spline
 * through them at 25 steps per span. Start does the conversion and fills controlPoints once.
 * Update redraws that polyline every frame with Debug.DrawLine, and OnDrawGizmosSelected draws it
 * in yellow while the object is selected in the editor. Both drawing methods only read
 * controlPoints.
 */
using UnityEngine;


public class DrawPath : MonoBehaviour {

	/// <summary>
	/// Divisor from the pair units to world units; Start overwrites it with 320, so any inspector
	/// value is replaced.
	/// </summary>
	public  float  coeffCoord ;
 
	public Vector3 [] controlPoints;
	public Vector3 [] inputPoints;

	/// <summary>
	/// Flat x,y pairs, 42 points in all: even indices are x, odd are y, and Start flips y so larger
	/// values sit lower.
	/// </summary>
	public int [] arrPoints = new int[] {
		231, -50,
		231, 8,
		232, 44,
		240, 109,
		257, 174,
		299, 228,
		346, 250,
		406, 258,
		461, 237,
		506, 189,
		544, 130,
		602, 72,
		672, 40,
		742, 32,
		810, 47,
		870, 78,
		901, 135,
		914, 187,
		915, 221,
		916, 257,
		914, 306,
		916, 363,
		913, 494,
		910, 583,
		898, 639,
		876, 694,
		840, 723,
		783, 731,
		727, 710,
		687, 665,
		663, 586,
		639, 502,
		578, 446,
		501, 411,
		403, 405,
		313, 420,
		246, 459,
		199, 524,
		174, 608,
		161, 672,
		164, 754,
		164, 810};

	//*****************вычисление ломанной *************

	void genCatmullRomSplines(Vector3 [] points,   int  num,  int  segments ,   Vector3 [] vertices)
	{
		// Fills vertices with a curve through the num key points: segments samples per span plus
		// the end point, segments*(num-1)+1 in all, so vertices must be that large and num at
		// least 3. Only x and y are written; z keeps whatever vertices held.
		int   nextVertIndex = 0;
		float [][] knots = new float [segments][];
		// Row i holds the four Catmull-Rom weights for t=i/segments, for example -0.0625, 0.5625,
		// 0.5625, -0.0625 at t=0.5; each row sums to 1. Row 0 is (0,1,0,0) and is never read,
		// since each span writes its key point directly.
		for (int i = 0; i < segments; i++)
		{
			knots[i] = new float [4];
		}
		float dt = 0;
		float step = 1.0f / segments;
		for (int i = 0; i < segments; i++)
		{
			float t2 = dt * dt;
			float t3 = t2 * dt;
			knots[i][0] = 0.5f * (-t3 + 2.0f * t2 - dt);
			knots[i][1] = 0.5f * (3.0f*t3 - 5.0f*t2 + 2.0f);
			knots[i][2] = 0.5f * (-3.0f*t3 + 4.0f*t2 + dt);
			knots[i][3] = 0.5f * (t3 - t2);
			dt += step;
		}
		
		// first point
		int curKeyPoint = 0;
		// The first span has no point before points[0], so the weight for that missing neighbour
		// is added to points[0] itself.
		vertices[nextVertIndex].x = points[curKeyPoint].x;
		vertices[nextVertIndex].y = points[curKeyPoint].y;
		nextVertIndex++;
		for (int segment = 1; segment < segments; segment++)
		{
			float ptX = (knots[segment][0]+knots[segment][1])*points[curKeyPoint].x + knots[segment][2]*points[curKeyPoint+1].x +
				knots[segment][3]*points[curKeyPoint+2].x;
			float ptY = (knots[segment][0]+knots[segment][1])*points[curKeyPoint].y + knots[segment][2]*points[curKeyPoint+1].y +
				knots[segment][3]*points[curKeyPoint+2].y;
			vertices[nextVertIndex].x = ptX;
			vertices[nextVertIndex].y = ptY;
			nextVertIndex++;
		}
		
		// middle points
		for (int keyPoint = 1; keyPoint < num-2; keyPoint++)
		{
			// Spans 1 to num-3 have neighbours on both sides and use the full four-point form.
			vertices[nextVertIndex].x = points[keyPoint].x;
			vertices[nextVertIndex].y = points[keyPoint].y;
			nextVertIndex++;
			for (int segment = 1; segment < segments; segment++)
			{
				float ptX = knots[segment][0]*points[keyPoint-1].x + knots[segment][1]*points[keyPoint].x + knots[segment][2]*points[keyPoint+1].x +
					knots[segment][3]*points[keyPoint+2].x;
				float ptY = knots[segment][0]*points[keyPoint-1].y + knots[segment][1]*points[keyPoint].y + knots[segment][2]*points[keyPoint+1].y +
					knots[segment][3]*points[keyPoint+2].y;
				vertices[nextVertIndex].x = ptX;
				vertices[nextVertIndex].y = ptY;
				nextVertIndex++;
			}
		}
		
		// last point
		int index = num-2;
		// The last span runs from points[num-2] to points[num-1]; with no point past the end, the
		// fourth weight is folded into points[num-1].
		vertices[nextVertIndex].x = points[index].x;
		vertices[nextVertIndex].y = points[index].y;
		nextVertIndex++;
		for (int segment = 1; segment < segments; segment++)
		{
			float ptX = knots[segment][0]*points[index-1].x + knots[segment][1]*points[index].x + (knots[segment][2]+
				knots[segment][3])*points[index+1].x;
			float ptY = knots[segment][0]*points[index-1].y + knots[segment][1]*points[index].y + (knots[segment][2]+
				knots[segment][3])*points[index+1].y;
			vertices[nextVertIndex].x = ptX;
			vertices[nextVertIndex].y = ptY;
			nextVertIndex++;
		}
		// last point
		vertices[nextVertIndex].x = points[num-1].x;
		vertices[nextVertIndex].y = points[num-1].y;
		nextVertIndex++;
	}
	//***************************************** 

	// Use this for initialization
	void Start () {
	 
		// Sets the scale every run, so the conversion below always divides by 320.
		coeffCoord = 320;

		//  перевод моего масиива  42 точек в массив векторов  по всем осям
		inputPoints = new Vector3 [arrPoints.Length/2];
		int j = 0;
		// Each pair becomes (x*2/320, (1536-y*2)/320, -2), flipping y; the first pair (231,-50)
		// gives (1.44375, 5.1125, -2). The spline drops that z, so controlPoints lie at z 0.
		for (int i = 0; i < arrPoints.Length; i=i+2)
		{
			//  1536 = 960/320=3; 1536/3 = 512
			inputPoints[j] = new Vector3 ((arrPoints[i]*2)/coeffCoord,(1536 - arrPoints[i+1]*2)/coeffCoord,-2 );  
			j++;
		}


		// Must equal what genCatmullRomSplines writes: 25 samples per span plus the final point.
		int nPoints = (inputPoints.Length - 1) * 25 + 1;
		controlPoints = new Vector3 [nPoints]; 
		genCatmullRomSplines (inputPoints, inputPoints.Length, 25, controlPoints);

		}


    // сделано при помощи Gismos не обновляеться каждую секунду.  
	void OnDrawGizmosSelected() {
		//  кол-во вертоис controlPoints - это 1026 ((Points - 1) *  25 +1)
		for (int i=1; i < controlPoints.Length; i++)
		{         
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(controlPoints[i-1],controlPoints[i] );
		}
		
	}

	void Update () {
	 
		// Debug.DrawLine lines last one frame by default, so the path is redrawn on every Update.
		for (int i=1; i < controlPoints.Length; i++)
		{         
			Debug.DrawLine(controlPoints[i-1],controlPoints[i]);
		}
	
	}
}
