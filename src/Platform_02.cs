/*
 * Spins this object about its local z axis the opposite way, at 17 degrees per second.
 */
using UnityEngine;

public class Platform_02 : MonoBehaviour 
{
	public void FixedUpdate()
	{
		transform.Rotate(-Vector3.forward * Time.deltaTime * 17);
	}
}
