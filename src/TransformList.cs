/*
 * Holds a public list of transforms and has no behavior.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransformList : MonoBehaviour
{
    public List<Transform> TrList;
}
