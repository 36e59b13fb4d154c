using UnityEngine;

public class TowerButtonsAutoResize : MonoBehaviour {

    private Transform myTransform;

	void Start () 
    {
        myTransform = this.transform;

        // This runs once in Start, so x does not follow later camera changes.
        float height = 2f * Camera.main.orthographicSize;           // Camera SIZE
        float width = height * Camera.main.aspect;                  // Camera SIZE
        float x = width / 30 * -13.5f;

        myTransform.localPosition = new Vector3(x, myTransform.localPosition.y, 0);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
