/*
 * Averages per-frame rates over each updateInterval of unpaused time and publishes the result,
 * capped at 200, as a text label in GameManager.fps.
 */
using System;
using UnityEngine;

[Serializable]
public class fps : MonoBehaviour{
  public float updateInterval = 0.5F;

  private float accum   = 0f;
  private int   frames  = 0;
  private float timeleft;

  public void Start(){
    timeleft = updateInterval;
  }

  public void Update(){
  if (!GameManager.pausing) {
    timeleft -= Time.deltaTime;
    // Each frame adds its instantaneous rate; e.g. timeScale 1 with deltaTime 0.02 adds 50, so ten
    // such frames average to 50.
    accum += Time.timeScale/Time.deltaTime;
    ++frames;

    if( timeleft <= 0.0 ){
        GameManager.fps = "FPS: " + Mathf.Clamp(accum/frames,0,200).ToString("f0");
        timeleft = updateInterval;
        accum = 0.0f;
        frames = 0;
        }
      }
    }
}
