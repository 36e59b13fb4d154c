/*
 * On each pointer down, shrinks the RectTransform to the scale "to" for 0.1 real seconds and then
 * restores "from". When a Button is present, it reacts only while the Button is interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class ButtonScaleEffect : MonoBehaviour,   IPointerDownHandler {


	RectTransform rt;
	public Button Btn;

	public void OnPointerDown (PointerEventData eventData){
		if(Btn != null){
			if(Btn.interactable){
				StartCoroutine (Scaling ());
			}
		}
		else{
			StartCoroutine (Scaling ());
		}
	}

	void Start(){
		// Overwrites any Btn set in the inspector. Without a Button on this object, Btn becomes
		// null and every press scales.
		Btn = GetComponent<Button> ();
		rt = GetComponent<RectTransform> ();
		rt.localScale = from;
	}

	public Vector3 from = Vector3.one;
	public Vector3 to =Vector3.one*0.975f;

	IEnumerator Scaling(){
		rt.localScale = to;
		// Realtime wait, so timeScale neither stretches nor freezes the pulse.
		yield return new WaitForSecondsRealtime (0.1f);
		rt.localScale = from;
	}

}
