/*
 * Stores the screen's width, height and aspect ratio each frame, also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PanelAutoResize : MonoBehaviour
{
    public float width;
    public float height;
    public float scalePr;
    public float scale1;

    void Start ()
    {
	
    }

    private void Update()
    {
        this.width = Screen.width;
        this.height = Screen.height;
        // For example, 1920 by 1080 gives about 1.78.
        this.scalePr = this.width / this.height;
    }
}
