/*
 * Init spins the crater to a random angle, scales the particle start size, and destroys it after
 * lifeTime seconds.
 */
using UnityEngine;

public class CraterEffect : MonoBehaviour {

    public ParticleSystem particle;

    public void Init(float lifeTime, float scaleXY)
    {
        this.transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
        particle.startSize *= scaleXY; 
        particle.startLifetime = lifeTime;
        Destroy(this.gameObject, lifeTime);
    }
}
