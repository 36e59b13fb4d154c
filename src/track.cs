/*
 * On Start, spawns a trail particle prefab as a child at this object's position, sets its start
 * size and plays it.
 */
using UnityEngine;

public class track : MonoBehaviour {

    public GameObject trackParticle;
    public float size = 0.15f;

	// Use this for initialization
	void Start () 
    {
        GameObject go = Instantiate(trackParticle, transform.position, Quaternion.identity) as GameObject;
        go.transform.parent = this.transform;
        ParticleSystem ps = go.GetComponent<ParticleSystem>();
        ps.startSize = size;
        ps.Play();
	}
}
