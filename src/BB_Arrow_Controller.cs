/*
 * Shows the arrow only in game mode 3, at 0.8 opacity; in other modes it is hidden at full
 * opacity. Update then shifts and fades it whenever the SmoothFollow camera moves onto or off cam
 * value 3.
 */
using UnityEngine;

[System.Serializable]
public class BB_Arrow_Controller : MonoBehaviour {

	public SmoothFollow camScript;
	public Vector3 startPos;
	private int camChange = 0;
	private Transform myT;
	private Renderer myR;

	public void Start () {
		myT = transform;
		myR = renderer;
		if (GameManager.gameModeNum == 3) {
			gameObject.active = true;
			Color color = myR.material.color;
			color.a = 0.8f;
			myR.material.color = color;
			camScript = Camera.main.gameObject.GetComponent<SmoothFollow>();
			startPos = myT.position;
			camChange = 0;
		}
		else {
			Color color = myR.material.color;
			color.a = 1f;
			myR.material.color = color;
			gameObject.active = false;
		}
	}

	public void Update () {
		if (camScript) {
			// camChange holds the last cam value acted on, so each shift happens once per switch;
			// for example, going from 1 to 3 adds 9 and stores 3, and going from 3 to 2 subtracts
			// 9 and stores 2.
			if (camScript.cam == 3 && camScript.cam != camChange) {
				Vector3 position = myT.localPosition;
				position.x += 9f;
				myT.localPosition = position;
				Color color = myR.material.color;
				color.a = 0.2f;
				myR.material.color = color;
				camChange = 3;
			}
			else if (camChange == 3 && camScript.cam != 3 && camScript.cam != camChange) {
				Vector3 position = myT.localPosition;
				position.x -= 9f;
				myT.localPosition = position;
				Color color = myR.material.color;
				color.a = 0.8f;
				myR.material.color = color;
				camChange = camScript.cam;
			}
		}
	}
}
