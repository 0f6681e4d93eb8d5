using System;

[Serializable]
public class bonus_particles : UnityEngine.MonoBehaviour
{
	private bool done = false;

	public virtual void Update()
	{
		// The count must pass 400 first, so the burst isn't removed before it has emitted.
		if (((UnityEngine.Component)this.transform).particleEmitter.particleCount > 400)
		{
			done = true;
		}
		if (((UnityEngine.Component)this.transform).particleEmitter.particleCount < 10 && done)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)((UnityEngine.Component)this.transform).gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
