/// <summary>
/// Unity Scroll-Snap function.
/// </summary>
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;


/// <summary>
/// Snaps the scroll content to one of Screens page positions after a drag ends, easing there in
/// Update. It reports the 1-based page through SelectedItem.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class HorizontalScrollSnap : MonoBehaviour, IEventSystemHandler, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    //Number of panel(empty space between items needs to be counted)
    public int Screens = 1;
    //Panel that player move starting when start the scene
    public int StartingScreen = 1;
    //Array of generate positions
    private List<Vector3> PositionsList = new List<Vector3>();
    //Speed of moving
    public float SpeedMove = 10f;
    //Target position
    private Vector3 TargetPosition;
    //If true, then player can't control ScrollRect
    private bool isMove;
    //Currently selected panel
    private int currentItem;
    //Does player press drag
    private bool isPress;
    //Id of pointer
    private int PointerDragId;
    //Is drag
    private bool isDrag;
    //ScrollRect
    public ScrollRect ScrollRectObject;
    //Where panels are assigned as a children
    public Transform ScreensContainer;
    public delegate void SelectedItemDelegate(int currentItem);
    public SelectedItemDelegate SelectedItem;


    /// <summary>
	/// Initialize all panels position and set horizontal for them.
	/// </summary>
	public void Init()
    {
        isMove = true;
        // Records the container position at evenly spaced normalized positions, e.g. Screens 5
        // gives 0, 0.25, 0.5, 0.75, 1. Screens must be at least 2, since 1 makes the divisor zero.
        // Entry i belongs to page i+1.
        for (int i = 0; i < Screens; i++)
        {
            ScrollRectObject.horizontalNormalizedPosition = (float)i / (Screens - 1);
            PositionsList.Add(ScreensContainer.localPosition);
        }

        // StartingScreen is 1-based: page 3 of 5 maps to 0.5.
        ScrollRectObject.horizontalNormalizedPosition = (float)(StartingScreen - 1) / (Screens - 1);
        TargetPosition = FindClosestFrom(ScreensContainer.localPosition, PositionsList);
    }

    /// <summary>
	/// Determines if is pointer up the specified eventData.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerUp(PointerEventData eventData)
    {
        // Only the pointer that started the press can end the drag.
        if (eventData.pointerId == PointerDragId)
        {
            isPress = false;

            if (isDrag)
            {
                OnEndDrag(eventData);
                isDrag = false;
            }
        }
    }

    /// <summary>
	/// Raises the drag event.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnDrag(PointerEventData eventData)
    {
        // Dragging stops the snap easing so the ScrollRect follows the pointer.
        if ((isPress) && eventData.pointerId == PointerDragId)
        {
            //Player can't control ScrollRect because is true
            isMove = false;
            isDrag = true;
        }
    }

    /// <summary>
	/// Called by a BaseInputModule when a press has been detected, on drag started
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerDown(PointerEventData eventData)
    {
        // The first pointer down owns the drag, and others are ignored until it lifts.
        if (!isPress)
        {
            isPress = true;
            //Get id of pointer when pointer is down
            //it can be useful if user cannot touch by 1 finger, so only this user can controll ScrollRect
            PointerDragId = eventData.pointerId;
        }
    }

    /// <summary>
	/// Raises the end drag event.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	void OnEndDrag(PointerEventData eventData)
    {
        // With horizontal scrolling off, no target is set and nothing snaps.
        if (ScrollRectObject.horizontal)
        {
            //Set target position from array of generate position
            TargetPosition = FindClosestFrom(ScreensContainer.localPosition, PositionsList);
            //Player can move when stop drag because this function is called when pointer down is 'false'
            isMove = true;
        }
    }

    /// <summary>
	/// Update position of parent (ScrollSnapScrollRect) by use Lerp 
	/// </summary>
	void Update()
    {
        if (isMove)
        {
            // Each frame covers a SpeedMove * deltaTime share of the remaining gap, e.g. 10 *
            // 0.016 = 16%. Lerp clamps the share at 1, so a long frame jumps straight to the
            // target.
            ScreensContainer.localPosition = Vector3.Lerp(ScreensContainer.localPosition, TargetPosition, SpeedMove * Time.deltaTime);

            // Ends the easing within 0.001 units so it does not run forever.
            if (Vector3.Distance(ScreensContainer.localPosition, TargetPosition) < 0.001f)
            {
                isMove = false;
            }
        }
    }

    /// <summary>
	/// Finds the closest from for its start.
	/// </summary>
	/// <returns>The closest from.</returns>
	/// <param name="start">Start.</param>
	/// <param name="positions">List of Positions.</param>
	Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions)
    {
        Vector3 returnValue = Vector3.zero;
        float distance = Mathf.Infinity;

        // Index is 1-based to match currentItem. With no candidates the result is Vector3.zero.
        int index = 0;
        int currentItemSelected = currentItem;
        foreach (Vector3 position in PositionsList)
        {
            index++;
            Vector3 diff = start - position;

            // The page current before the drag is skipped unless it is page 1 and the point lies
            // exactly along +x from it, or it is the last page and the point lies anywhere else.
            // So a drag moves to another page except past the ends. A zero difference normalizes
            // to zero and takes the else branch.
            if (diff.normalized == Vector3.right)
            {
                if ((currentItemSelected == 1) || (currentItemSelected != index))
                {
                    float curDistance = Vector3.Distance(start, position);

                    if (curDistance < distance)
                    {
                        distance = curDistance;
                        returnValue = position;
                        currentItem = index;

                        // Fires on every closer candidate found, so one search can report several
                        // pages before the final one.
                        if (SelectedItem != null)
                        {
                            SelectedItem(currentItem);
                        }
                    }
                }
            }
            else
            {
                if ((currentItemSelected == Screens) || (currentItemSelected != index))
                {
                    float curDistance = Vector3.Distance(start, position);

                    if (curDistance < distance)
                    {
                        distance = curDistance;
                        returnValue = position;
                        currentItem = index;

                        if (SelectedItem != null)
                        {
                            SelectedItem(currentItem);
                        }
                    }
                }
            }
        }

        return returnValue;
    }
}
