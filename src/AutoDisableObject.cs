using UnityEngine;

public class AutoDisableObject : MonoBehaviour 
{

    private float timeActiveCounter;

    public float timeActive = 0.1f;

	// Use this for initialization
	void Start () 
    {
        timeActiveCounter = timeActive;
	}
	
	// Update is called once per frame
	void Update () 
    {

        timeActiveCounter -= Time.deltaTime;

	    if (timeActiveCounter <= 0)
	    {
            this.gameObject.SetActive(false);
	    }
	
	}


    /// <summary>
    /// Resets the countdown so every activation stays visible for timeActive seconds again.
    /// </summary>
    void OnEnable()
    {
        timeActiveCounter = timeActive;
    }
}
