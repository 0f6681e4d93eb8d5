/*
 * Applies the day and quality shadow rule each time the object is enabled, not just once. At night
 * on hardware without shadow support, it also darkens the materials.
 */
using UnityEngine;

public class envShadowController : MonoBehaviour
{
	public void OnEnable()
	{
		if (GameManager.opt_nighttime == 0 && GameManager.opt_quality >= 2) // if day
		{
			if (SystemInfo.supportsShadows)
			{
				GetComponent<Renderer>().castShadows = true;
				GetComponent<Renderer>().receiveShadows = true;
			}
		}
		
		else
		{
			GetComponent<Renderer>().castShadows = false;
			GetComponent<Renderer>().receiveShadows = false;
		}
		
		// if night, and shadows not supported - dim
		
		if (GameManager.opt_nighttime != 0 && !SystemInfo.supportsShadows)
		{
			for (int i = 0; i<GetComponent<Renderer>().materials.Length; i+=1)
			{
				Color c = GetComponent<Renderer>().materials[i].color;
				// RGB is set to 0.3 and alpha is kept, so every material becomes the same dark
				// grey whatever its original tint.
				c.r = c.g = c.b = 0.3f;
				GetComponent<Renderer>().materials[i].color = c;
			}
		}
	}
}
