/*
 * On pointer down, invokes the assigned parameterless callback, but only while Btn is assigned and
 * interactable. Nothing fires on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonClick : MonoBehaviour,  IPointerDownHandler{


	public delegate void ButtonClickAction();

	public Button Btn;

	public ButtonClickAction btnClickAction1;

	public void OnPointerDown (PointerEventData eventData){
		if(Btn!=null && Btn.interactable){
			if(btnClickAction1!=null)
				btnClickAction1.Invoke();		 
		}
	}

}
