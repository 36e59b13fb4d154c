using UnityEngine;

/// <summary>
/// Slot frame on the scene; items of the slot are placed in ReceivingContent.
/// </summary>
public class DropInventory : MonoBehaviour
{
    public Transform ReceivingContent;
}
