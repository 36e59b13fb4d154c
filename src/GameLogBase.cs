/*
 * Plain data holder: one integer plus string, integer, vector and float arrays.
 */
using UnityEngine;

public class GameLogBase
{
    public int C;
    public string[] S;
    public int[] I;
    public Vector2[] V;
    public float[] F;
}
