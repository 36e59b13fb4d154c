/*
 * Counts frames three ways, in Update, in a coroutine resumed after yield return null, and in one
 * resumed at WaitForEndOfFrame.
 */
using UnityEngine;
using System.Collections;

public class testCoroutine : MonoBehaviour {

    public int counter_Update;
    public int counter_Coroutine_return;
    public int counter_Coroutine_WaitForEndOfFrame;

	// Use this for initialization
	void Start () {
	    // Both are started by name, so StopCoroutine with the same string can stop them.
	    StartCoroutine("Coroutine_return");
        StartCoroutine("Coroutine_WaitForEndOfFrame");
	}


    IEnumerator Coroutine_return()
    {
        while (true)
        {
            counter_Coroutine_return++;
            yield return null;
        }
    }

    IEnumerator Coroutine_WaitForEndOfFrame()
    {
        while (true)
        {
            counter_Coroutine_WaitForEndOfFrame++;
            yield return new WaitForEndOfFrame();
        }
    }
    
	// Update is called once per frame
	void Update () {
        counter_Update++;
	}
}
