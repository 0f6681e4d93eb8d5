/*
 * Serializable timestamped position with a flag marking where a line breaks.
 */
using UnityEngine;

[System.Serializable]
public class Point {

	public float timeCreated = 0.0f;
	public Vector3 position = new Vector3 ();
	public bool lineBreak = false;
}
