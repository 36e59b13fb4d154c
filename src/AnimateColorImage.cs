/*
 * Pulses an optional Image and Text between their base colours and fade colours while isEnable is
 * true. If the PlayerPrefs key "animbtnshop" already exists, Start disables the component instead
 * of starting the pulse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AnimateColorImage : MonoBehaviour {

	public Color imgColor;
	public Color labelColor;
	public Color imgFadeColor;
	public Color labelFadeColor;

	public Image img;
	public Text label;
	/// <summary>
	/// Static, so it is shared by all instances. Each half of a pulse lasts this long, so a full
	/// cycle takes 0.6 seconds of scaled time.
	/// </summary>
	static float timeOut = 0.3f;
	public bool isEnable;
	// Use this for initialization
	void Start () {
		if (!PlayerPrefs.HasKey ("animbtnshop"))
			StartCoroutine (AnimateButton ());
		else
			this.enabled = false;
	}	

	IEnumerator AnimateButton(){
		
			while (true) {

			// Polls once per frame while isEnable is false. Clearing isEnable mid-cycle still
			// finishes both halves, so the pulse stops on the base colours.
			while (!isEnable) {
				yield return null;
			}
				if (img != null) {
					img.CrossFadeColor (imgFadeColor, timeOut, false, false);
				}
				if (label != null) {
					label.CrossFadeColor (labelFadeColor, timeOut, false, false);
				}
				yield return new WaitForSeconds (timeOut);

				if (img != null) {
					img.CrossFadeColor (imgColor, timeOut, false, false);
				}
				if (label != null) {
					label.CrossFadeColor (labelColor, timeOut, false, false);
				}
				yield return new WaitForSeconds (timeOut);
			}
	}

}
