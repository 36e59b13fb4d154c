/*
 * Rejects every raycast location, so this graphic never becomes a pointer hit target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class IgnoreRaycast : MonoBehaviour ,ICanvasRaycastFilter{

	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera){
		return false;
	}
}
