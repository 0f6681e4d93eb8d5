/*
 * Removes its own game object as soon as it wakes.
 */
using System;

[Serializable]
public class carFollow : UnityEngine.MonoBehaviour
{
	public virtual void Awake()
	{
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Main()
	{
	}
}
