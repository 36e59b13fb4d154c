/*
 * Holds the level screen's display texts as public fields, so each can be set per language on the
 * component; the defaults in code are English.
 */
using UnityEngine;



public class LevelSceneLanguage : MonoBehaviour {

   
    public string csLABEL_EASY = "EASY";
    public string csLABEL_MEDIUM = "MEDIUM";
    public string csLABEL_HARD = "HARD";
    public string csLABEL_SURVIVAL = "HEAVY LEVEL";
    public string csLABEL_PLAY = "PLAY";
    public string csLABEL_CONTINUE = "CONTINUE";
    public string csLABEL_BACK = "BACK";
    public string csLABEL_LEVEL = "LEVEL";
    public string csLABEL_SCORE = "SCORE";
    public string csLABEL_HEALTH_SCORE = "HEALTH";
    public string csLABEL_POINTS_SCORE = "POINTS";
    public string csLABEL_Leaderboards = "Leaderboards";
    public string csLABEL_Achievements = "Achievements";
    public string csLABEL_Day = "Day";


    /// <summary>
    /// Start and Update are empty, so the component only carries the strings for other code to
    /// read.
    /// </summary>
    void Start () {
	
    }

    // Update is called once per frame
    void Update () {
	
    }
}
