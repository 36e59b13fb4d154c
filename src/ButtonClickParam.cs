/*
 * On pointer down, passes Param1 to btnClickAction1, but only while Btn is assigned and
 * interactable. The images, labels and ButtonClickOptions are not read by this code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonClickParam : MonoBehaviour,   IPointerDownHandler {

	public Image ImgLeftTop;
	public Image ImgLeftBottom;

	public delegate void ButtonClickAction(int param1);

	public Button Btn;

	public Text Label;
	public Text LabelBottom;
	public Text LabelTop;
	public int Param1;

	public ButtonClickAction btnClickAction1;

	public ButtonClickParam ButtonClickOptions;

	public void OnPointerDown (PointerEventData eventData){
		if(Btn!=null && Btn.interactable){
			if(btnClickAction1!=null)
				btnClickAction1.Invoke(Param1);		 
		}
	}

}
