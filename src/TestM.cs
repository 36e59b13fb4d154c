/*
 * Start fills a list and an array with 1,048,576 structs, each owning a 128-int buffer. Update
 * then adds every array value into sum each frame, which is 134,217,728 additions per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestM : MonoBehaviour {


	const int MAX_BUFFER_SIZE = 1024*1024;
	const int MAX_BUFFER_SIZE_2 = 128;


	int sum = 0;

	/// <summary>
	/// Point is a struct, so array elements exist without allocation, and array[i].buffer assigns
	/// in place.
	/// </summary>
	Point[] array;

	List<Point> list;

	// Use this for initialization
	void Start () {
		array = new Point[MAX_BUFFER_SIZE];
		list = new List<Point> (MAX_BUFFER_SIZE);
		for (int i = 0; i< MAX_BUFFER_SIZE; i++) {
			Point p = new Point ();
			p.buffer = new int[MAX_BUFFER_SIZE_2];
			for (int j = 0; j < MAX_BUFFER_SIZE_2; j++) {
				// List values range from 0 to 1,048,575, while the array values range from 0 to
				// 127.
				p.buffer [j] = Random.Range (0, MAX_BUFFER_SIZE);
			}
			list.Add (p);
		} 

		for (int i = 0; i< MAX_BUFFER_SIZE; i++) {
			array [i].buffer = new int[MAX_BUFFER_SIZE_2];
			for (int j = 0; j < MAX_BUFFER_SIZE_2; j++) {
				array [i].buffer [j] = Random.Range (0, MAX_BUFFER_SIZE_2);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i< MAX_BUFFER_SIZE; i++) {
			for (int j = 0; j < MAX_BUFFER_SIZE_2; j++) {
				this.sum +=  array [i].buffer [j];
			}
		}
	}

	struct Point{
		public int [] buffer;
	}
}
