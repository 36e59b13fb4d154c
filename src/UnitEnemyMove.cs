/*
 * Moves an enemy along a PathManager path by advancing a parameter from 0 to 1 each frame, placing
 * the unit at that point and turning it to face its travel direction. Start logs an error if
 * pathManager is unset but still calls UpdatePosition.
 */
using UnityEngine;

public class UnitEnemyMove : MonoBehaviour {

    private const float EPSILON = 0.0001f;
    private const float M_PI = 3.14159265f;
    private const float M_PI_2 = 1.57079632f;

    public PathManager pathManager;
    private float positionPath;
    public float MaxVelosity = 4f;
    public float delayFactorCurrent = 1;
    

	// Use this for initialization
	void Start ()
	{
        if (pathManager == null)
        {
            Debug.LogError("pathManager == null");
        }

        UpdatePosition();
    }

	// Update is called once per frame
	void Update ()
    {
        float delta_postition_path = MaxVelosity * delayFactorCurrent * Time.deltaTime;
        
        // At MaxVelosity 4 and factor 1 the parameter rises 0.04 per second, reaching the clamped
        // end after 25 seconds.
        positionPath += delta_postition_path /100;

        if (positionPath > 1f)
        {
            positionPath = 1f;
        }

        UpdatePosition();
    }

    private void UpdatePosition()
    {
        Vector3 positionPoint = (Vector3)pathManager.GetPointEqual(positionPath);
        // The direction runs from the old position to the new point, so it follows this frame's
        // travel.
        Vector2 positionDir = positionPoint - this.transform.position;
        positionDir.Normalize();

        float angel = GetAngel(positionDir.x, positionDir.y);

        this.transform.eulerAngles = new Vector3(0, 0, angel * (180 / M_PI) + 180);
        this.transform.position = positionPoint;
    }


    public float absf(float a)
    {
        if (a < 0)
            return -a;
        return a;
    }

    public float GetAngel(float ax, float ay)
    {
        // Takes the angle of the reversed vector with atan plus a quadrant fix, then subtracts a
        // quarter turn; UpdatePosition adds 180 degrees back.
        ax = -ax;
        ay = -ay;

        float angel;

        if (absf(ax) > EPSILON)
        {
            angel = ay / ax;
            angel = Mathf.Atan(angel);

            if (ax < 0)
            {
                angel += M_PI;
            }
        }
        else
        {
            if (ay > 0)
                angel = M_PI_2;
            else
                angel = -M_PI_2;
        }

        angel -= M_PI_2;
        return angel;
    }
}
