/*
 * Drives a wheel-collider car, but only while GlobalVars.isRiding is set and the player's
 * currentRide is this object. Each frame it derives engine RPM from the front wheels and may shift
 * gear. It then sets the engine sound pitch and applies torque, steering and braking from the
 * input axes to both front wheels.
 */
using UnityEngine;

public class CarControl : MonoBehaviour {
	
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	
	public float EngineRPM;
	public float EngineTorque = 600.0f;
	public float MaxEngineRPM = 1000.0f;
	public float MinEngineRPM = 500.0f;
	public float[] GearRatio;
	public int CurrentGear = 0;
	
	public float zRotation = 3.0f;
	public GameObject steeringWheel;
	
	private GlobalVars		ptrGlobalVarsScript;
	private GameObject		GlobalVarsObj;
	private GameObject		objPlayer;
	private PlayerControl 	ptrPlayerControlScript;
		
	// Use this for initialization
	void Start () {
		GlobalVarsObj = GameObject.Find("_GlobalVariables");
		objPlayer = GameObject.FindWithTag("Player");
		ptrGlobalVarsScript = (GlobalVars)GlobalVarsObj.GetComponent(typeof(GlobalVars));
		ptrPlayerControlScript = (PlayerControl)objPlayer.GetComponent(typeof(PlayerControl));
		// Sets the rigidbody's centre of mass to local height zero while keeping its x and z.
		rigidbody.centerOfMass = new Vector3(rigidbody.centerOfMass.x,0.0f,rigidbody.centerOfMass.z);
	}
	
	// Update is called once per frame
	void Update () {
		if(ptrGlobalVarsScript.isRiding && ptrPlayerControlScript.currentRide == this.gameObject){
			// Drag grows with speed: at 25 units per second drag is 0.1.
			rigidbody.drag = rigidbody.velocity.magnitude / 250;
			
			// Engine RPM is the mean front-wheel rpm times the current gear's ratio; e.g. wheels
			// at 200 and 220 with a ratio of 4 give 840.
			EngineRPM = ((FrontLeftWheel.rpm + FrontRightWheel.rpm)/2)* GearRatio[CurrentGear];
			ShiftGears();
			
			// Pitch runs from 1 at zero RPM to 2 at MaxEngineRPM and is capped at 2. Abs keeps
			// reversing from lowering it.
			audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 1.0f;
			if(audio.pitch > 2){
				audio.pitch = 2;
			}
					
			// Torque shrinks as the gear ratio grows: 600 / 4 gives 150 at full throttle. Gears
			// reach index 3, so GearRatio needs at least four entries.
			FrontLeftWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * Input.GetAxis("Vertical");
			FrontRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * Input.GetAxis("Vertical");
			FrontLeftWheel.steerAngle = 15 * Input.GetAxis("Horizontal");
			FrontRightWheel.steerAngle = 15 * Input.GetAxis("Horizontal");
			
			if(Input.GetAxis("Horizontal") < 0){
				steeringWheel.transform.Rotate(0,0,-zRotation);
			}	
			if(Input.GetAxis("Horizontal") > 0){
				steeringWheel.transform.Rotate(0,0,zRotation);
			}
			
			// Brakes stay applied from the frame Jump is pressed until the frame it is released.
			if(Input.GetButtonDown("Jump")){
				FrontLeftWheel.brakeTorque = 300;
				FrontRightWheel.brakeTorque = 300;
			}
			if(Input.GetButtonUp("Jump")){
				FrontLeftWheel.brakeTorque = 0;
				FrontRightWheel.brakeTorque = 0;
			}
		}
	}
	
	///////////////////////////////////////////////////////
	
	void ShiftGears(){
		// Moves at most one gear per frame. Once it shifts in either direction, CurrentGear stays
		// within 1..3, so gear 0 is only used before the first shift.
		if(EngineRPM >= MaxEngineRPM){
			CurrentGear++;
			if(CurrentGear > 3){
				CurrentGear = 3;
			}
		}
		if(EngineRPM <= MinEngineRPM){
			CurrentGear--;
			if(CurrentGear < 1){
				CurrentGear = 1;
			}
		}
	}
}
