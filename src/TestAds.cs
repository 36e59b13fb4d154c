/*
 * Holds a Text reference and an empty StartAds method, so no ad is shown here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class TestAds : MonoBehaviour {

	public Text text;
	public void StartAds () {
	}
}
