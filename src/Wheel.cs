using UnityEngine;

/// <summary>
/// One on each wheel of a car. Each physics step it looks for ground under the wheel along the car's
/// down; on the ground it carries its share of the car on a spring, holds against sliding sideways and,
/// when driven, pushes the car along its own forward toward the motor's speed (raised by nitro).
/// </summary>
[System.Serializable]
public class Wheel : MonoBehaviour
{
	public Car car;
	public bool driven = false;
	public float speed = 0f;
	public bool wheeloff = true;
	public float radius = 0.35f;
	public float suspensionRange = 0.3f;
	public float suspensionSpring = 100f;
	public float suspensionDamper = 10f;
	/// <summary>How hard a driven wheel pulls toward its speed, and how hard a wheel holds sideways.</summary>
	public float traction = 10f;
	public float grip = 8f;
	public float skidGrip = 2f;
	private bool skidding = false;

	public void skidWheel(bool on)
	{
		skidding = on;
	}

	public void FixedUpdate()
	{
		// While paused the car sleeps, as Car keeps it.
		if (GameManager.pausing)
			return;
		Rigidbody body = car.rigidbody;
		RaycastHit hit;
		bool wasOff = wheeloff;
		// The ray starts a radius above the hub, inside the body, which a landing can't push below the ground.
		Vector3 from = transform.position + car.transform.up * radius;
		wheeloff = !Physics.Raycast(from, -car.transform.up, out hit, 2 * radius + suspensionRange, car.mask);
		if (wheeloff)
		{
			// A front wheel leaving the ground while the wheelie has moved the centre of mass.
			if (!wasOff && body.centerOfMass != car.centerOfMass && (transform == car.wheelFL || transform == car.wheelFR))
				car.playWheelie();
			return;
		}
		float share = body.mass * 0.25f;
		Vector3 velocity = body.GetPointVelocity(hit.point);
		float compression = 2 * radius + suspensionRange - hit.distance;
		float spring = compression * suspensionSpring - Vector3.Dot(velocity, car.transform.up) * suspensionDamper;
		body.AddForceAtPosition(car.transform.up * Mathf.Max(spring, 0f), transform.position);

		float sideways = Vector3.Dot(velocity, transform.right);
		body.AddForceAtPosition(transform.right * (-sideways * share * (skidding ? skidGrip : grip)), transform.position);
		if (driven)
		{
			// Nitro (GameManager.nitro, 2.5 while it burns) raises the speed the wheel drives toward.
			float slip = speed * GameManager.nitro - Vector3.Dot(velocity, transform.forward);
			body.AddForceAtPosition(transform.forward * (slip * share * traction), transform.position);
			// The ground pulls the motor toward the wheel's real speed.
			car.AddForceOnMotor(-slip * traction * Time.deltaTime);
		}
		if (skidding)
			car.playTyreSound();
	}

	public void Main()
	{
	}
}
