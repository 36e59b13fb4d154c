using UnityEngine;

public class DownMenuButtonsAutoResize : MonoBehaviour {

	
	private Transform myTransform;
	// Use this for initialization
	void Start ()
	{  
		myTransform = transform;
		float cameraHeight = Camera.main.orthographicSize * 2;
		float cameraWidth = cameraHeight * Camera.main.aspect;
		// Keeps the object 8.5 units left of the right view edge. Size 5 at 16:9 gives x = 8.89 -
		// 8.5 = 0.39.
		float objectWidth = (cameraWidth / 2) - 8.5f;
		myTransform.localPosition = new Vector3(objectWidth,  myTransform.localPosition.y, 0);  
	}
	
	// Update is called once per frame
	void Update () {} 
}
