/*
 * Draws the Bonus100p.png icon at this object's position in the Scene view.
 */
using UnityEngine;
[System.Serializable]
public class wp_Bonus_100p : MonoBehaviour {

	public void OnDrawGizmos() {
	   Gizmos.DrawIcon(transform.position, "Bonus100p.png");
	}
}
