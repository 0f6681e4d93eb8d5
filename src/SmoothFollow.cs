/*
 * Drives a car camera in one of three modes chosen by cam: a smoothed third-person view shaped
 * through the car's camLook, camFollow and camParent helper transforms, a chase view trailing the
 * rigidbody's heading, and a point-of-view mount at targetPOV. Start waits for target, caches the
 * rigidbody and view distance, then sets amReady. doLateUpdate does nothing until then or while
 * paused. changeCamera cycles the mode and loads its tuning values.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SmoothFollow : MonoBehaviour {
	/// <summary>
	/// Detached from its parent in Start; mode 1 aims it at targetLook to get a clamped rotation
	/// that the camera then blends toward.
	/// </summary>
	public Transform myTemp;
	public Transform target;
	public Rigidbody targetRB;
	public Transform targetCam;
	public Transform targetPOV;
	public Transform targetFollow;
	public Transform targetLook;
	public Vector3 tempLook;
	public int cam;
	/// <summary>
	/// Stays true during changeCamera's 0.3 second wait, so further calls are ignored until it
	/// ends.
	/// </summary>
	private bool cam_change=false;
	
	public float targetHeight = 0.0f;
	public float distance = 3.5f;
	public float height = 1.4f;
	public float heightDamping = 6.0f;
	public float rotationDamping = 6.0f;
	public float turnFromInput = 25.0f;
	private float hDiff = 0;
	private RaycastHit hit;
	
	public LayerMask mask=-1;
	private bool starting=false;
	private bool checkingTrigger=false;
	
	public Car carLogic;
	
	private bool amReady=false;
	public Vector3 newPos;
	public float carTempViewDistance;
	private bool touching=false;
	private float tempheight=0;
	private float tempdist=0;
	
	public Transform myT;
	public void Awake(){
		myT=transform;
	}
	
	public IEnumerator Start () {
		cam=1;
		myTemp.parent=null;
		while (!target){
			yield return null;
		}
		
		carTempViewDistance=carLogic.carViewDistance;
		targetRB =target.rigidbody;
		amReady=true;
		yield return null;
	}
	
	/// <summary>
	/// Unity does not call this by name, so it runs only when other code invokes it each frame.
	/// </summary>
	public void doLateUpdate () {
		if (!amReady){return;}
		if(GameManager.pausing){
			return;
		}
		//3 camera modes!
		if(cam==1){
			// Airborne: eases camLook back to the car's origin and camFollow's height to zero,
			// closing about deltaTime of the gap each frame.
			if(carLogic.offGround){
				carLogic.camLook.localPosition=Vector3.Lerp(carLogic.camLook.localPosition,Vector3.zero,Time.deltaTime);
				Vector3 followPos=carLogic.camFollow.localPosition;
				followPos.y=Mathf.Lerp(followPos.y,0,Time.deltaTime);
				carLogic.camFollow.localPosition=followPos;
				
			}else{
				Vector3 lookPos=carLogic.camLook.localPosition;
				lookPos.x=Mathf.Lerp(lookPos.x,30,Time.deltaTime);
				carLogic.camLook.localPosition=lookPos;
				lookPos=carLogic.camLook.localPosition;
				lookPos.z=Mathf.Lerp(lookPos.z,8,Time.deltaTime);
				carLogic.camLook.localPosition=lookPos;
				// skid spin!
				 if(carLogic.motorSpeed<-5){
					Vector3 parentAngles=carLogic.camParent.localEulerAngles;
					parentAngles.z=Mathf.Clamp(parentAngles.z+(Time.deltaTime*500),0,180);
					carLogic.camParent.localEulerAngles=parentAngles;
					lookPos=carLogic.camLook.localPosition;
					lookPos.y=Mathf.Lerp(lookPos.y,-20*carLogic.steeringInput,Time.deltaTime);
					carLogic.camLook.localPosition=lookPos;
					Vector3 followPos=carLogic.camFollow.localPosition;
					followPos.y=Mathf.Lerp(followPos.y,-15*carLogic.steeringInput*Mathf.Abs(carLogic.motorInput),Time.deltaTime);
					carLogic.camFollow.localPosition=followPos;
				}else if(carLogic.motorSpeed>=0 || carLogic.motorInput==0){
					Vector3 parentAngles=carLogic.camParent.localEulerAngles;
					parentAngles.z=Mathf.Clamp(parentAngles.z-(Time.deltaTime*500),0,180);
					carLogic.camParent.localEulerAngles=parentAngles;
					lookPos=carLogic.camLook.localPosition;
					lookPos.y=Mathf.Lerp(lookPos.y,20*carLogic.steeringInput,Time.deltaTime);
					carLogic.camLook.localPosition=lookPos;
					Vector3 followPos=carLogic.camFollow.localPosition;
					followPos.y=Mathf.Lerp(followPos.y,15*carLogic.steeringInput*Mathf.Abs(carLogic.motorInput),Time.deltaTime);
					carLogic.camFollow.localPosition=followPos;
				}
			}
			
			// If geometry on mask lies between camera and targetPOV, the view distance eases
			// toward 1; otherwise it eases back to carViewDistance.
			if(Physics.CheckCapsule(myT.position,targetPOV.position,0.1f,mask.value)) carTempViewDistance=Mathf.Lerp(carTempViewDistance,1,Time.deltaTime);
			else carTempViewDistance=Mathf.Lerp(carTempViewDistance,carLogic.carViewDistance,Time.deltaTime);
			
			// Airborne or in a wheelie, the lift uses world up so the camera does not tilt with
			// the car.
			if(carLogic.offGround || carLogic.wheelieTime>0){
				newPos=targetFollow.position-(myT.forward*carTempViewDistance)+Vector3.up;
			}else{
				newPos=targetFollow.position-(myT.forward*carTempViewDistance)+target.up;
			}
			// At 60 fps the factor is about 0.17, so the camera covers roughly a sixth of the
			// remaining distance per frame.
			myT.position=Vector3.Lerp(myT.position,newPos,Time.deltaTime*10);
			
			myTemp.position=myT.position;
			myTemp.LookAt(targetLook,Vector3.up);
			
			Vector3 tempAngles=myTemp.eulerAngles;
			// Euler x runs 0..360, so above 180 means pitched up; either way pitch stays within 45
			// degrees of horizontal.
			if(myTemp.eulerAngles.x>180)tempAngles.x=Mathf.Clamp(myTemp.eulerAngles.x,315,360);
			else tempAngles.x=Mathf.Clamp(myTemp.eulerAngles.x,0,45);
			myTemp.eulerAngles=tempAngles;
			
			// Pitch is eased, yaw snapped and roll zeroed, each written back separately because
			// eulerAngles returns a copy.
			Vector3 camAngles=myT.eulerAngles;
			camAngles.x=Mathf.LerpAngle(myT.eulerAngles.x,myTemp.eulerAngles.x,Time.deltaTime);
			myT.eulerAngles=camAngles;
			camAngles=myT.eulerAngles;
			camAngles.y=myTemp.eulerAngles.y;
			myT.eulerAngles=camAngles;
			camAngles=myT.eulerAngles;
			camAngles.z=0;
			myT.eulerAngles=camAngles;
			//---Fin normal camera motion---
			
		}else if(cam==2){
			//2--Chase
			if(Physics.CheckCapsule(myT.position,targetPOV.position,0.1f,mask.value)){
				// Blocked view: height and distance shrink each frame, clamped at 4 and 0; clear
				// view: they regrow by 1 and 2 units per second up to height and distance.
				tempheight=Mathf.Clamp(tempheight-(hit.distance+1),4,height);
				tempdist=Mathf.Clamp(tempdist-(hit.distance+2),0,distance);
			}else{
				tempheight=Mathf.Clamp(tempheight+Time.deltaTime,4,height);
				tempdist=Mathf.Clamp(tempdist+(Time.deltaTime*2),0,distance);
			}
			
			float wantedRotationAngle = 0f;
			// A sleeping body keeps heading 0.
			if(!targetRB.IsSleeping()){
				wantedRotationAngle = Quaternion.LookRotation(targetRB.velocity).eulerAngles.y;
			}
			float wantedHeight = target.position.y + tempheight;
			float currentRotationAngle = myT.eulerAngles.y;
			float currentHeight = myT.position.y;
			
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
			
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight + hDiff, heightDamping * Time.deltaTime);
			Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
			
			Vector3 pos1=targetCam.position;
			Vector3 pos2=pos1;
			pos1.y += targetHeight;
			
			// pos1 ends tempdist behind the target along the heading; pos2 keeps the unraised
			// point to look at.
			pos1-=currentRotation * Vector3.forward * tempdist;
			
			myT.position = Vector3.Lerp(myT.position,pos1,Time.deltaTime*6);
			
			Vector3 camPos=myT.position;
			// The lerped height overrides the y that the position lerp produced.
			camPos.y = currentHeight;
			myT.position=camPos;
			myT.LookAt(pos2);
		}else if(cam==3){
			//3 POV
			myT.position = targetPOV.position;
			myT.rotation = targetPOV.rotation;
		}
	}
	
	/// <summary>
	/// Must run via StartCoroutine; cam cycles 1, 2, 3, then back to 1.
	/// </summary>
	public IEnumerator changeCamera(){
		if(!cam_change){
			cam_change = true;
			GameManager.instance.playMenuSound("Start");
			
			if(cam<3)cam+=1; else cam=1;
			
			if(cam==1){ 
				targetHeight = 1;distance = 4;height = 1.5f;heightDamping = 10;rotationDamping = 10;turnFromInput = 25;touching=false;checkingTrigger=false;
				myTemp.position=myT.position;
			}else if(cam==2){ 
				// tempheight and tempdist start at their maximums so the chase view begins fully
				// pulled back.
				targetHeight = 7;distance = 6;height = 7;tempheight=height;heightDamping = 4;rotationDamping = 4;turnFromInput = 25;tempdist=distance;touching=false;checkingTrigger=false;
			}else if(cam==3){
				
			}
			
			yield return new WaitForSeconds(0.3f);
			cam_change = false;
		}
		yield return null;
	}
}
