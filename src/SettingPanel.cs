/*
 * Shows or hides the panel by setting only its local z to 1 or -7, keeping x and y. Start must
 * cache the transform first.
 */
using UnityEngine;

public class SettingPanel : MonoBehaviour {

    private Transform myTransform;
     /// <summary>
     /// Starts true, so a first Show call does nothing.
     /// </summary>
     bool isEnable = true;

	// Use this for initialization

	void Start () 
	{
        myTransform = this.transform;
	}
	
	public void Show()
    {
        if (isEnable) 
        {
            return;
        }

        isEnable = true;

        myTransform.localPosition = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y, 1f);
    }

    public void Hide()
    {
        if (!isEnable)
        {
            return;
        }

        isEnable = false;

        myTransform.localPosition = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y, -7f);
    }
}
