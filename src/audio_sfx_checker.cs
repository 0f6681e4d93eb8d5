using System;

[Serializable]
public class audio_sfx_checker : UnityEngine.MonoBehaviour
{
	public virtual void Awake()
	{
		// Acts only with a GameManager, an AudioSource and effects enabled, then flips the playing
		// state.
		if ((bool)(UnityEngine.Object)GameManager.instance && (bool)((UnityEngine.Component)this).audio && GameManager.instance.can_sfx())
		{
			if (!((UnityEngine.Component)this).audio.isPlaying)
			{
				((UnityEngine.Component)this).audio.Play();
			}
			else if (((UnityEngine.Component)this).audio.isPlaying)
			{
				((UnityEngine.Component)this).audio.Stop();
			}
		}
	}

	public virtual void Main()
	{
	}
}
