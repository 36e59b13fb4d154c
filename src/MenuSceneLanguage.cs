/*
 * Holds the menu screen's display texts as public fields with no initial values in code, so every
 * text comes from what is set on the component. They cover the main menu, options, credits,
 * graphics options and cloud save.
 */
using UnityEngine;


public class MenuSceneLanguage : MonoBehaviour {

    public string csSTART_GAME;
    public string csOPTIONS;
    public string csLANG;
    public string csABOUT;
    public string csEXIT_GAME;
    public string csBACK;
    /// <summary>
    /// Music and sound each have separate on and off labels, so each state can carry its own
    /// wording.
    /// </summary>
    public string csMUSIC_ON;
    public string csSOUND_ON;
    public string csMUSIC_OFF;
    public string csSOUND_OFF;
    public string csBUY_GAME;
    public string csPROGRAMMING;
    public string csPROGRAMMING_AUTOR;
    public string csART;
    public string csART_AUTOR;
    public string csSOUND_FX;
    public string csMUSIC;
    public string csISSUES;
    public string csQUALITY_HI;
    public string csQUALITY_LOW;

    public string csEffectSlowMode;
    public string csLABEL_Leaderboards;
    public string csLABEL_Achievements;

    /// <summary>
    /// Each graphics option below has its own label next to the heading for that options group.
    /// </summary>
    public string csOPTIONS_GFX;
    public string csGFX_Smoke;
    public string csGFX_LeavesParticle;
    public string csGFX_HeatWave;
    public string csGFX_ExplosionSprites;
    public string csGFX_ExplosionParticle;


    public string csCLOUD;
    public string csCLOUD_LOAD;
    public string csCLOUD_SAVE;


    void Start () {
	
    }

    //---------------------------------------------
    // Update is called once per frame
    void Update() {

    }
}
