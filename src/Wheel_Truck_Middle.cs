/*
 * Each frame copies a wheel's local position and world rotation onto the child Graphic, offset
 * 0.05 on z, and emits wheel particles for 0.4 seconds whenever the shared wheelie count rises.
 * Main fills graphic and pE and must run before Update.
 */
using System;
using System.Collections;

[Serializable]
public class Wheel_Truck_Middle : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform wheel_to_match;
	private UnityEngine.Transform graphic;
	private int oldWheelie = 0;
	private UnityEngine.ParticleEmitter pE;

	public virtual void Update()
	{
		graphic.localPosition = wheel_to_match.localPosition;
		UnityEngine.Vector3 vector = graphic.localPosition;
		vector.z = wheel_to_match.localPosition.z + 0.05f;
		graphic.localPosition = vector;
		graphic.transform.rotation = wheel_to_match.rotation;
		// A jump from 2 to 5 in one frame still starts just one burst.
		if (GameManager.Wheelie > oldWheelie)
		{
			oldWheelie = GameManager.Wheelie;
			StartCoroutine(wheelieParticles());
		}
	}

	public virtual IEnumerator wheelieParticles()
	{
		if (pE)
		{
			pE.emit = true;
			yield return new UnityEngine.WaitForSeconds(0.4f);
			pE.emit = false;
		}
	}

	public virtual void Main()
	{
		graphic = this.transform.FindChild("Graphic");
		pE = graphic.Find("CarPartiles_Wheels").particleEmitter;
	}
}
