/*
 * Shows or hides the panel by setting its local z to 1 or -7, and places x near the right edge of
 * the main orthographic camera's view. Start must cache the transform before Show or Hide runs.
 */
using UnityEngine;

public class RightPanel : MonoBehaviour
{

    private Transform myTransform;
    /// <summary>
    /// Starts true, so a first Show call returns without moving anything.
    /// </summary>
    public bool isEnable = true;

    // Use this for initialization

    void Start()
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

        float height = 2f * Camera.main.orthographicSize;           // Camera SIZE
        float width = height * Camera.main.aspect;                  // Camera SIZE
        // With orthographicSize 5 and aspect 1.6, width is 16 and x is 4.8, which is 3.2 units in
        // from the right edge.
        float x = width / 2f - 3.2f;

        myTransform.localPosition = new Vector3(x, myTransform.localPosition.y, 1f);
    }

    public void Hide()
    {
        if (!isEnable)
        {
            return;
        }

        isEnable = false;

        float height = 2f * Camera.main.orthographicSize;           // Camera SIZE
        float width = height * Camera.main.aspect;                  // Camera SIZE
        float x = width / 2f - 3.2f;

        myTransform.localPosition = new Vector3(x, myTransform.localPosition.y, -7f);
    }
}
