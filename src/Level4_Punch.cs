/*
 * Places the puncher at a fixed world position at start. When something enters its trigger, it
 * plays the root animation and sets the z velocity of the entering root body to -50.
 */
using UnityEngine;

public class Level4_Punch : MonoBehaviour 
{

	private bool punching=false;
	
	public void Start()
	{
		transform.position = new Vector3(-26.43706f, -6.104779f, 52.62513f);
	}
	
	
	public void OnTriggerEnter(Collider other)
	{
		transform.root.animation.Play();
		Vector3 velocity = other.transform.root.rigidbody.velocity;
		velocity.z = -50;
		other.transform.root.rigidbody.velocity = velocity;
	}
	
	public void move_puncher(object m)
	{
		Vector3 position = transform.localPosition;
		// Convert.ToSingle accepts any convertible value. A positive m moves the puncher toward
		// negative local z.
		position.z -= System.Convert.ToSingle(m);
		transform.localPosition = position;
	}
}
