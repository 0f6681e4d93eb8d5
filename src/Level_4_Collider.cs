/*
 * When a root rigidbody enters the trigger, it is sent toward paddle_target. The file also
 * declares a serializable pair of an input name and a button number.
 */
using UnityEngine;
[System.Serializable]
public class button
{
	public string InputName;
	public int ButtonNum=0;
}

public class Level4_Collider : MonoBehaviour
{
	public Transform paddle_target;
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.transform.root.rigidbody)
		{
			Vector3 DirTowardsTarget = paddle_target.position-other.transform.root.position;
			other.transform.root.rigidbody.velocity=Vector3.zero;		
			// The offset is not normalized, so speed equals distance: a body 10 units from the
			// target moves at 10 units per second.
			other.transform.root.rigidbody.velocity = DirTowardsTarget;
		}
	}
}
