/*
 * Plays an explosion's particle systems scaled by a size factor. It then destroys its game object
 * after fullTime seconds, while elapsedTime counts down each frame.
 */
using UnityEngine; 
using GameManagers;
using EngineDefine; 

public class ExplosionShuriken : MonoBehaviour
{
    public GameObject AddExplosion;
    public float fullTime = 1.5f;

    public float elapsedTime;
    public ParticleSystem[] particles;

    private void Explode(float szExplosion)
    {
        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i] != null)
            {
                // startSize is multiplied, not set, so a start size of 0.5 with a factor of 2
                // gives 1.
                particles[i].startSize *= szExplosion;
                particles[i].Play();
            }
        }
        if (AddExplosion != null)
        {
        }


        elapsedTime = fullTime;

        Destroy(gameObject, fullTime);
    }

    private void Update()
    {
        elapsedTime -= Time.deltaTime;
    }
}
