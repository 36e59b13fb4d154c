/*
 * Wraps a string array in a serializable class whose indexer and lengths pass straight through to
 * that array.
 */
using UnityEngine;
using System;

[Serializable]
public class MultidimensionalString
{
    /// <summary>
    /// Starts empty, so Length is 0 and any index throws until the array is replaced.
    /// </summary>
    public string[] stringArray = new string[0];

    public string this[int index]
    {
        get
        {
            return this.stringArray[index];
        }
        set
        {
            this.stringArray[index] = value;
        }
    }

    public int Length
    {
        get
        {
            return this.stringArray.Length;
        }
    }

    public long LongLength
    {
        get
        {
            return this.stringArray.LongLength;
        }
    }

}
