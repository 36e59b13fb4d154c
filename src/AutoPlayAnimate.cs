/*
 * At start, plays each assigned Animation in the array that is not already playing, skipping null
 * entries and an unset or empty array.
 */
using UnityEngine;

public class AutoPlayAnimate : MonoBehaviour { 

	public Animation[] animationArray;

	// Use this for initialization
	void Start ()
	{			
		if (animationArray != null)
		{	
			if (animationArray.Length != 0)
			{  
				for (int i = 0; i < animationArray.Length; i++ )
				{  
					if (animationArray[i] != null)
					{  
						if (!animationArray[i].isPlaying)
						{ 
							animationArray[i].Play(); 
						}
					} 
				} 
			}
		}
	}  
}
