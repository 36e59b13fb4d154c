/*
 * Drives up to three particle systems as one radar marker, giving them a shared start color and
 * starting or stopping them together. Any unassigned system is skipped, so the component works
 * with only some of them set.
 */
using UnityEngine;

public class RadarEffect : MonoBehaviour {

    public ParticleSystem psRune;
    public ParticleSystem psRuneSpin;
    public ParticleSystem psCircus;

    public void setColorRune( Color colorRune){

        if( psRune != null){
            psRune.startColor = colorRune;
        }
        if( psRuneSpin != null){
            psRuneSpin.startColor=colorRune;
        }
        if( psCircus != null){
            psCircus.startColor=colorRune;
        }
    }

    /// <summary>
    /// Red at 0.8 alpha and green at 0.5 alpha both go through setColorRune, so they tint every
    /// assigned system alike.
    /// </summary>
    public void setColorRed(){
        setColorRune( new Color(1,0,0, 0.8f));
    }
    
    public void setColorGreen(){
        setColorRune( new Color(0,1,0, 0.5f));
    }
    
    public void PlayRune(){
        if( psRune != null && psRune.isStopped){
            psRune.Play();
        }
        if( psRuneSpin != null && psRuneSpin.isStopped){
            psRuneSpin.Play();
        }
        if( psCircus != null && psCircus.isStopped){
            psCircus.Play();
        }
    }

    public void StopRune(){
        if( psRune != null && psRune.isPlaying){
            psRune.Stop();
        }
        if( psRuneSpin != null && psRuneSpin.isPlaying){
            psRuneSpin.Stop();
        }
        if( psCircus != null && psCircus.isPlaying){
            psCircus.Stop();
        }
    }
}
