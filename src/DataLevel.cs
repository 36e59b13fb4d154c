using UnityEngine;

/// <summary>
/// The level's data object, found by Managers by the tag "DataLevel".
/// </summary>
public class DataLevel : MonoBehaviour
{
}
