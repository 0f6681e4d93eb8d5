/*
 * On wake, sets the spinner clip when effects are allowed and the silence clip otherwise; with no
 * GameManager instance the clip stays as it is.
 */
using System;

[Serializable]
public class audioSpinnerSetup : UnityEngine.MonoBehaviour
{
	public UnityEngine.AudioClip spinner;
	public UnityEngine.AudioClip silence;

	public virtual void Awake()
	{
		if (GameManager.instance)
		{
			if (GameManager.instance.can_sfx())
			{
				audio.clip = spinner;
			}
			else
			{
				audio.clip = silence;
			}
		}
	}

	public virtual void Main()
	{
	}
}
