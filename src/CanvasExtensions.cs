using UnityEngine;

public static class CanvasExtensions
{

    ///<summary>
    /// Given a canvas, transform a world position into a local position on that canvas. The input world_position is a world position, for example the position of a game object that you want to position a UI element next to. Returns a position in the coordinates of the canvas.
    ///</summary>
    ///<remarks>
    ///See also:
    ///RectTransformUtility.ScreenPointToWorldPointInRectangle
    /// Transform.InverseTransformPoint
    /// RectTransformUtility.WorldToScreenPoint
    ///</remarks>
    public static Vector2 WorldToCanvas(this Canvas canvas, Vector3 world_position, Camera camera = null)
    {
        // Falls back to Camera.main when no camera is passed.
        if (camera == null)
            camera = Camera.main;

        Vector3 viewport_position = camera.WorldToViewportPoint(world_position);
        RectTransform canvas_rect = canvas.GetComponent<RectTransform>();

       // Maps viewport 0..1 onto canvas units centred on the middle. For example, x 0.75 on an
       // 800-wide canvas gives 600 - 400 = 200.
       return new Vector2((viewport_position.x * canvas_rect.sizeDelta.x) - canvas_rect.sizeDelta.x * 0.5f,
                         (viewport_position.y * canvas_rect.sizeDelta.y) - canvas_rect.sizeDelta.y * 0.5f);
    }
}
