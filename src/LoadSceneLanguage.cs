/*
 * Holds the loading screen's description texts and its loading label.
 */
using UnityEngine;


public class LoadSceneLanguage : MonoBehaviour {

    public string[] csDescription;
    public string csLOADING = "Loading...";


}
