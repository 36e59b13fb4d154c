/*
 * Holds four public arrays of explosion audio clips, grouped by unit kind.
 */
using UnityEngine;

public class SoundExplosion : MonoBehaviour {

    public AudioClip[] SOUND_EXPLOSION_CAR;
    public AudioClip[] SOUND_EXPLOSION_TANK;
    public AudioClip[] SOUND_EXPLOSION_MECH;
    public AudioClip[] SOUND_EXPLOSION_SOLDIER;

}
