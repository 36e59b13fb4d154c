/*
 * Relays drop, down, up, enter and exit pointer events from this panel to static events, so
 * listeners subscribe without holding a reference to the panel. Because the events are static,
 * every instance raises the same handlers, and subscribers stay registered until they unsubscribe.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelStrikeEvent : MonoBehaviour, 
IDropHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler

{
	public delegate void PanelAction(PointerEventData eventData);

	public static event PanelAction OnDropAction;
	public static event PanelAction OnDownAction;
	public static event PanelAction OnUpAction;
	public static event PanelAction OnEnterAction;
	public static event PanelAction OnExitAction; 

	public void OnDrop(PointerEventData eventData){
		// The null check skips the raise when there are no subscribers.
		if(OnDropAction!=null)
			OnDropAction(eventData);
	}

	public void OnPointerDown(PointerEventData eventData){
		if(OnDownAction!=null)
			OnDownAction(eventData);
	}

	public void OnPointerUp(PointerEventData eventData){
		if(OnUpAction!=null)
			OnUpAction(eventData);
	}

	public void OnPointerEnter (PointerEventData eventData){		
		if(OnEnterAction!=null)
			OnEnterAction(eventData);
	}

	public void OnPointerExit (PointerEventData eventData){
		if(OnExitAction!=null)
			OnExitAction(eventData);
	}
}
