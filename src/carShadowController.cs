/*
 * Enables casting and receiving shadows at start for daytime at quality 2 or above. At night or
 * lower quality, shadows are switched off.
 */
using UnityEngine;

public class carShadowController : MonoBehaviour
{
	public void Start()
	{
		if (GameManager.opt_nighttime == 0 && GameManager.opt_quality >= 2) // if day
		{
			// In daytime at high quality on hardware without shadow support, the settings are left
			// as they were.
			if(SystemInfo.supportsShadows)
			{
				GetComponent<Renderer>().castShadows = true;
				GetComponent<Renderer>().receiveShadows = true;
			}
		}
		
		else
		{
			GetComponent<Renderer>().receiveShadows = false;
			GetComponent<Renderer>().castShadows = false;
		}
	}
}
