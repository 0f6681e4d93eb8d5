/*
 * Turns off collisions between this object's collider and the scene object named CamCollider,
 * doing nothing when either is missing.
 */
using System;
using UnityEngine;

[Serializable]
public class ColliderIgnore : MonoBehaviour {

	public void  Start (){
		GameObject cam = GameObject.Find("CamCollider");
		if(cam && collider)
			Physics.IgnoreCollision(cam.collider, collider);
	}
}
