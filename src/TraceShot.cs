/*
 * Moves a shot in a straight line from centerFloat toward TargetCoordinateFloat and destroys it on
 * arrival. Each frame it takes a step of fixed length, writes the new x and y to the transform and
 * keeps its z.
 */
using UnityEngine;

public class TraceShot : MonoBehaviour {

    public EngineLevel engineLevel;

    public Vector2 TargetCoordinateFloat;
    public Vector2 centerFloat;
    public float Velosity;
    public float direction;
    private Transform myTransform;
    public float R;
  
    
	void Start()
    {
        engineLevel = this.transform.parent.transform.parent.GetComponent<EngineLevel>();

        myTransform = this.transform;

        Velosity = 30f;
        direction = 0f;

        myTransform.eulerAngles = new Vector3(0, 0, direction*180 / Mathf.PI + 180);
	}

	// Update is called once per frame
	void Update () 
    {
        Vector2 diff = TargetCoordinateFloat - centerFloat;

        R = Vector2.Distance(TargetCoordinateFloat, centerFloat);

        float speedX;
        float speedY;
        if (R != 0)
        {
            // Dividing by R gives a step of Velosity times deltaTime*60 whatever the distance; at
            // 60 fps that is 30 units per frame.
            speedX = diff.x * Velosity * (Time.deltaTime * 60) / R;
            speedY = diff.y * Velosity * (Time.deltaTime * 60) / R;
        }
        else
        {
            speedX = speedY = 0;
        }

        centerFloat = new Vector2(centerFloat.x + speedX, centerFloat.y + speedY);

        myTransform.position = new Vector3(centerFloat.x, centerFloat.y, myTransform.position.z);

        // R was measured before this frame's move, so the shot is destroyed once it started the
        // frame less than Velosity away from the target.
        if (Velosity > R)
        {
            Destroy(this.gameObject);
        }
	
	}
}
