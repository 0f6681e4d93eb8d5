/*
 * Turns this object every frame to face the main camera found at Start.
 */
using UnityEngine;

[System.Serializable]
public class bonus_1to41_Spinner : MonoBehaviour {
	private Transform myC;
	private Transform myT;

    public void Start() {
		myT = transform;
		myC = Camera.main.transform;
    }
    
	public void Update () {
		myT.LookAt(myC);
	}
}
