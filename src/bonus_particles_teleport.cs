/*
 * Destroys its object once the particle count has first passed 150 and then fallen below 10, so
 * the burst removes itself after it fades.
 */
using System;

[Serializable]
public class bonus_particles_teleport : UnityEngine.MonoBehaviour
{
	private bool done = false;

	public virtual void Update()
	{
		if (transform.particleEmitter.particleCount > 150)
		{
			done = true;
		}
		if (transform.particleEmitter.particleCount < 10 && done)
		{
			UnityEngine.Object.Destroy(transform.gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
