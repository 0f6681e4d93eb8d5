/*
 * Adds no behaviour: its only method, Main, is empty.
 */
using System;

[Serializable]
public class carSphereCollider : UnityEngine.MonoBehaviour
{
	public virtual void Main()
	{
	}
}
