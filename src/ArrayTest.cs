/*
 * On start, gives entry 1 a four-slot string array, writes slot 1 through its indexer, then logs
 * it.
 */
using UnityEngine;

public class ArrayTest : MonoBehaviour 
{
	public MultidimensionalString[] multidimensional = new MultidimensionalString[10];
	public void Start () 
	{
		multidimensional[1].stringArray  = new string[4];
		multidimensional[1][1] = "test";
		Debug.Log(multidimensional[1][1]);
	}
}
