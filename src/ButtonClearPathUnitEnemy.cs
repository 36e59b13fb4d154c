/*
 * Calls Managers.engineLevel.ClearPathUnitEnemy when the pointer that pressed this element is
 * released after being held for at least three seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonClearPathUnitEnemy : MonoBehaviour ,IPointerUpHandler, IPointerDownHandler {


	float timeStamp;

	int PointerId;

	public void OnPointerDown (PointerEventData eventData){
		PointerId = eventData.pointerId;
		timeStamp = Time.unscaledTime;
	}

	public void OnPointerUp (PointerEventData eventData){
		if (PointerId == eventData.pointerId) {
			// Unscaled time, so the hold is measured in real seconds even when timeScale is
			// changed.
			if(Time.unscaledTime - timeStamp >= 3f){
				Managers.engineLevel.ClearPathUnitEnemy ();
				timeStamp = 0f;
			}	
		}
	}
}
