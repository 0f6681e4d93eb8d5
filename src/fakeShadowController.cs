/*
 * At start, keeps this object active only when the hardware supports render textures.
 */
using UnityEngine;

public class fakeShadowController : MonoBehaviour
{


	// Use this for initialization
	public void Start ()
	{
		if(SystemInfo.supportsRenderTextures)
			gameObject.active = true;
		
		else
			gameObject.active = false;
	}
}
