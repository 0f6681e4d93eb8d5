/*
 * Mutes all game audio when the ToggleSound button is released and restores full volume on the
 * next release, checking once per frame in an endless coroutine.
 */
using System;
using System.Collections;

[Serializable]
public class audioAdjuster : UnityEngine.MonoBehaviour
{
	public virtual void Start()
	{
		StartCoroutine(VolToggle());
	}

	public virtual IEnumerator VolToggle()
	{
		while (true)
		{
			if (UnityEngine.Input.GetButtonUp("ToggleSound"))
			{
				if (UnityEngine.AudioListener.volume > 0)
				{
					UnityEngine.AudioListener.volume = 0;
				}
				else
				{
					UnityEngine.AudioListener.volume = 1;
				}
			}
			yield return null;
		}
	}

	public virtual void Main()
	{
	}
}
