/*
 * Averages the instantaneous frame rate over half-second windows into FPS. A coroutine writes FPS
 * to textMesh every half second, and holding Escape quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TestShaders : MonoBehaviour {

	static float updateInterval = 0.5F;

	private float timeleft = updateInterval; 

	private float accum   = 0; 
	private float frames  = 0; 
	public int FPS;

	public Text textMesh;
	public GameObject [] ExplosionPrefab;

	// Use this for initialization
	void Start () {
		StartCoroutine (ShowFps ());
	}
	
	// Update is called once per frame
	void Update () {
		timeleft -= Time.deltaTime; 
		// timeScale/deltaTime gives frames per second; e.g. 0.02 s frames at scale 1 add 50 each,
		// and accum/frames averages them.
		accum += Time.timeScale / Time.deltaTime; 
		++frames; 

		if( timeleft <= 0.0 ) { 
			FPS = (int)( accum / frames); 
			timeleft = updateInterval; 
			accum = 0.0F; 
			frames = 0; 
		} 
		if (Input.GetKey (KeyCode.Escape))
			Application.Quit ();
	}

	IEnumerator ShowFps()	 {
		while (true) {
			textMesh.text = FPS.ToString();
			yield return new WaitForSeconds (0.5f);
		}
	}
}
