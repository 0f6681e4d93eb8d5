/*
 * Plays the GUITexture's movie and loads levelToLoad levelLoadDelay seconds after the movie stops.
 * Holding the mouse button, enter, return or escape loads it at once instead.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
public class PlayIntroMovie : MonoBehaviour {
	public string levelToLoad;
	public float levelLoadDelay;
	public void Start () {
		audio.Stop();
		((MovieTexture)guiTexture.texture).Play();
		StartCoroutine(WaitForAudioToFinish ());
		}

	public void Update () {
		if (Input.GetKey("mouse 0"))
			Application.LoadLevel (levelToLoad);
		if (Input.GetKey("enter"))
			Application.LoadLevel (levelToLoad);
		if (Input.GetKey("return"))
			Application.LoadLevel (levelToLoad);
		if (Input.GetKey("escape"))
			Application.LoadLevel (levelToLoad);
	} 
		
	public IEnumerator WaitForAudioToFinish () {
		// Start stops the audio first, so this loop restarts it on any frame where it has stopped
		// while the movie is still playing.
		while ( ((MovieTexture)guiTexture.texture).isPlaying ) {
			if (!audio.isPlaying)
				audio.Play();
			yield return null;
		}
		yield return new WaitForSeconds(levelLoadDelay);
		Application.LoadLevel (levelToLoad);
	}
}
//This script handles the special splash movie
//Put this script on any object with the Splash Screen texture
