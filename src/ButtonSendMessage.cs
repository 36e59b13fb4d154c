/*
 * On pointer down, calls Target.ButtonClick_Down while btn is interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonSendMessage : MonoBehaviour,  IPointerDownHandler{

	public StrikeBase Target;
	public Button btn;

	void Start(){
		if (btn == null) {
			// Falls back to this object's Button when none is assigned. btn must be non-null by
			// the first press.
			btn = GetComponent<Button> ();
		}
	}

	public void OnPointerDown (PointerEventData eventData){
		if(btn.interactable){
			if(Target!=null){
				Target.ButtonClick_Down();

			}
		}
	}
}
