/*
 * On pointer down, plays ButtonDownSound if an assigned button, slider or image currently accepts
 * input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonSound : MonoBehaviour,  IPointerDownHandler{

	public AudioSource ButtonDownSound;

	public Button Btn;
	public Slider Sld;
	public Image Img;

	public void OnPointerDown (PointerEventData eventData){
		// Checks Btn, then Sld, then Img. A non-interactable Btn falls through to the next checks,
		// so the sound plays once if any of them accepts input.
		if(Btn!=null && ButtonDownSound!=null && Btn.interactable){
			ButtonDownSound.Play();		 
		}
		else if(Sld!=null && ButtonDownSound!=null && Sld.interactable){
			ButtonDownSound.Play();		 
		}
		else if(Img!=null && ButtonDownSound!=null && Img.raycastTarget){
			ButtonDownSound.Play();		 
		}
	}
}
