/*
 * On wake, when a GameManager exists and effects are allowed, starts the attached audio if it is
 * silent and stops it if it is already playing.
 */
using System;

[Serializable]
public class audio_sfx_checker : UnityEngine.MonoBehaviour
{
	public virtual void Awake()
	{
		if (GameManager.instance && audio && GameManager.instance.can_sfx())
		{
			if (!audio.isPlaying)
			{
				audio.Play();
			}
			else if (audio.isPlaying)
			{
				audio.Stop();
			}
		}
	}

	public virtual void Main()
	{
	}
}
