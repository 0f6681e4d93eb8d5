/*
 * Keeps only the bonus variant that matches the quality option. Quality below 1 enables _bonus_Low
 * and disables _bonus_High, and higher quality does the reverse; objects with other names keep
 * their state.
 */
using UnityEngine;

public class bonus_lowtech : MonoBehaviour
{
	public void Start()
	{
		if (GameManager.opt_quality < 1)
		{
			if (transform.name == "_bonus_Low")
				gameObject.active = true;
				
			else if (transform.name == "_bonus_High")
				gameObject.active = false;
		}
		
		else
		{
			if (transform.name == "_bonus_Low")
				gameObject.active = false;
				
			else if (transform.name == "_bonus_High")
				gameObject.active = true;
		}
		
		// Whatever the quality, the material's _Cube texture receives the timer's cube map.
		GetComponent<Renderer>().material.SetTexture( "_Cube", GameManager.gTimer.myCubeMap );

	}
}
