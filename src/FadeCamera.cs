/*
 * Parents this object, which carries a child renderer, to the panel camera (or the main camera if
 * none is tagged), fades the alpha of that renderer's material, then destroys itself. With
 * alphaStart at 1 it starts opaque white and fades out; 0 would fade in instead. Because
 * sharedMaterial is changed, every renderer using that material fades with it.
 */
using UnityEngine;
using System.Collections;

public class FadeCamera : MonoBehaviour {
	
	private int alphaStart = 1; //set 0 to fadeIn  // 1 to fadeOut
	 
	void Awake(){
		
		// One of the two tagged objects must exist; the panel camera takes priority.
		GameObject mainCamera = GameObject.FindGameObjectWithTag("PanelCamera");

		if(mainCamera == null)
		{
			mainCamera =GameObject.FindGameObjectWithTag("MainCamera");
		}

		transform.parent = mainCamera.transform;
		transform.localPosition = new Vector3(0,10,0);
		transform.localEulerAngles = new Vector3(-90,0,0);
		transform.localScale = new Vector3(30,30,30); // если на телефоне не видно, то увеличить размеры шторки
		
		Material tempMat = GetComponentInChildren<Renderer>().sharedMaterial; // your child plane
		// Sets a white colour at the starting alpha before the fade begins.
		tempMat.SetColor("_Color", new Color(1,1,1,alphaStart)); // set to alphaStart and assume white color
		
		if(alphaStart == 0) StartCoroutine( Blackout(false));
		if(alphaStart == 1) StartCoroutine( Blackout(true));
	} 
	
	/// <summary>
	/// Changes alpha by 0.05 per frame, so a full fade takes about 20 frames. It then waits one
	/// more frame and destroys the object.
	/// </summary>
	IEnumerator Blackout(bool inverse){
		
		Material tempMaterial = GetComponentInChildren<Renderer>().sharedMaterial;
		
		Color tempColor = tempMaterial.GetColor("_Color");
		
		if(inverse == false){
			while (tempColor.a < 1){
				
				yield return new WaitForEndOfFrame();
				tempColor.a += .05f;
				tempMaterial.SetColor("_Color", tempColor);
				
			} 
		}
		else if(inverse == true){
			
			while (tempColor.a > 0){
				
				yield return new WaitForEndOfFrame();
				tempColor.a -= .05f;
				tempMaterial.SetColor("_Color", tempColor);
			}
		}
		
		yield return new WaitForEndOfFrame();
		Destroy(gameObject);
	}
}
