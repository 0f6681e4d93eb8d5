/*
 * Spins this object about its local z axis at 20 degrees per second.
 */
using UnityEngine;

public class Platform_03 : MonoBehaviour 
{
	public void FixedUpdate()
	{
		transform.Rotate(Vector3.forward * Time.deltaTime * 20);
	}
}
