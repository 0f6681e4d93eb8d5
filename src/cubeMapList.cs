/*
 * Holds a cubemap array set in the inspector and has no logic.
 */
using System;

[Serializable]
public class cubeMapList : UnityEngine.MonoBehaviour
{
	public UnityEngine.Cubemap[] cubeMaps;

	public virtual void Main()
	{
	}
}
