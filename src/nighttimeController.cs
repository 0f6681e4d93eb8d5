/*
 * At start, activates this object and all its children when the nighttime option is nonzero, and
 * deactivates them otherwise.
 */
using UnityEngine;

public class nighttimeController : MonoBehaviour
{
	public void Start()
	{
		if (GameManager.opt_nighttime != 0)
			transform.gameObject.SetActiveRecursively(true);
			
		else	
			transform.gameObject.SetActiveRecursively(false);
	}
}
