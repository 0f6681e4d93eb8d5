/*
 * Spins this object about its local z axis at 31 degrees per second.
 */
using UnityEngine;

public class Platform_01 : MonoBehaviour 
{
	public void FixedUpdate()
	{
		transform.Rotate(Vector3.forward * Time.deltaTime * 31);
	}
}
