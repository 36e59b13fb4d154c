/*
 * Draws a translucent ring in screen space after the camera renders, using immediate-mode GL quads
 * and the assigned material. Each draw starts the ring at an angle set by radarPhase and then
 * advances that phase, so the start angle turns every frame. The public x/y and alpha fields are
 * scratch values, overwritten on every draw.
 */
using UnityEngine;

public class DrawRadius : MonoBehaviour {

	public int radarPhase;
	public float x1;		//X - ось
	public float y1;		//Y - ось
	public float x2;		//line start
	public float y2;		//line end
	public float x3;
	public float y3;
	public float x4;
	public float y4;
	public float x5;
	public float y5;
	public float alpha;
	public float alpha_m;
	public Material mat;
	
	// Use this for initialization
	void Start () 
	{
		radarPhase = 0;
	}
	 
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void drawRadar(Vector3 centerPoint, float baseRadius, float FireRadius)
	{
		int detalX = radarPhase;	//  последний оставленный сектор
		
		float colorR = 160f;
		float colorG = 160f;
		float colorB = 190f;
		
		float raiusX2 = FireRadius/2;
		float raiusX1 = baseRadius;
		
		x1 = centerPoint.x;  
		y1 = centerPoint.y;
		
		int currAccuracy = 360;
		int maxAccuracy = 360;
		
		
		alpha_m = 0;
		
		GL.PushMatrix();
		mat.SetPass(0);
		// LoadOrtho maps 0..1 across the viewport, so the centre and radii are fractions of the
		// screen.
		GL.LoadOrtho();
		GL.Begin(GL.QUADS);
		
		// Starting angle in radians: a radarPhase of 8 gives -8*2π/360, eight degrees clockwise.
		alpha_m = -detalX*2.0f*Mathf.PI/(currAccuracy);
		
		// Steps clockwise one degree per quad; each quad joins the inner edge (x4,y4)-(x5,y5) to
		// the outer edge (x3,y3)-(x2,y2) across that degree.
		for (int i = 0; i <= maxAccuracy; i++) {
			
			alpha = i/maxAccuracy;
			alpha_m = alpha_m - 2.0f*Mathf.PI / maxAccuracy;
			
			GL.Color(new Color(colorR/255f,colorG/255f,colorB/255f,100f/255f));					
			
			x2 = x1 + raiusX2*Mathf.Cos(alpha_m);
			y2 = y1 + raiusX2*Mathf.Sin(alpha_m);
			
			x3 = x1 + raiusX2*Mathf.Cos(alpha_m - 2.0f*Mathf.PI / maxAccuracy);
			y3 = y1 + raiusX2*Mathf.Sin(alpha_m - 2.0f*Mathf.PI / maxAccuracy);
			
			x4 = x1 + raiusX1*Mathf.Cos(alpha_m);
			y4 = y1 + raiusX1*Mathf.Sin(alpha_m);
			
			x5 = x1 + raiusX1*Mathf.Cos(alpha_m - 2.0f*Mathf.PI / maxAccuracy);
			y5 = y1 + raiusX1*Mathf.Sin(alpha_m - 2.0f*Mathf.PI / maxAccuracy);
			
			GL.Vertex3(x4,y4,0);	//  ближний 
			GL.Vertex3(x5,y5,0);
			GL.Vertex3(x3,y3,0);	// дальний
			GL.Vertex3(x2,y2,0);
		}
		GL.End();
		GL.PopMatrix();
		
		
		// Advances eight one-degree steps per draw and wraps to 0 once past 360.
		radarPhase = radarPhase + 8;
		if(radarPhase > maxAccuracy){radarPhase = 0;}
	}
	
	/// <summary>
	/// Unity calls this only on scripts attached to a camera; without a material it logs an error
	/// every frame and draws nothing.
	/// </summary>
	void OnPostRender()
	{
		if (!mat)
		{
			Debug.LogError("Please Assign a material on the inspector");
			return;
		}
		
		// Centre of the screen, inner radius 0.02, outer radius half of 0.4, so 0.2.
		drawRadar(new Vector3(0.5f, 0.5f, -2),0.02f,0.4f); 
	}
}
