/*
 * Drives a four-wheeled car from on-screen buttons and keeps the wheel meshes matched to their
 * WheelColliders. Start reads the sound setting, finds the buttons under the object tagged
 * GUIVehicles and sets the centre of mass. While queryUserInput is set, each Update applies
 * steering, braking and torque; otherwise it brakes every wheel and stops the sound. Every frame
 * then places and spins the meshes and sets the engine pitch.
 */
using UnityEngine;

public class VehicleBehaviourScripts : MonoBehaviour
{
	/// <summary>
	/// Selects the torque path: AWD drives all four wheels from the Forward and Back buttons, while
	/// FWD and RWD drive one pair from the Vertical axis.
	/// </summary>
	public enum EventDrive
	{
		AWD,
		RWD,
		FWD
	}

	
	public WheelCollider colliderFL;
	public WheelCollider colliderFR;
	public WheelCollider colliderRL;
	public WheelCollider colliderRR;
	
	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelRL;
	public Transform wheelRR;
	
	public EventDrive Drive;
	
	public float MaxSteeringAngle = 24f;
	/// <summary>
	/// Used as the motor torque magnitude and in the pitch formula.
	/// </summary>
	public float MaxEngineSpeed = 150f;
	public float brake = 150f;
	/// <summary>
	/// Start sets the local centre of mass to (0, CoG, 0).
	/// </summary>
	public float CoG = -0.2f;
	/// <summary>
	/// Update only reads this; while it is false, every wheel is braked and the buttons are
	/// ignored.
	/// </summary>
	public bool queryUserInput;
	
	/// <summary>
	/// Start replaces these with the buttons found by name under GUIVehicles.
	/// </summary>
	public VCButtonBase Left;
	public VCButtonBase Right;
	public VCButtonBase Stop;
	public VCButtonBase Forward;
	public VCButtonBase Back;
	
	private Vector3 ColliderCenterPointFL;
	
	private Vector3 ColliderCenterPointFR;
	
	private Vector3 ColliderCenterPointRL;
	
	private Vector3 ColliderCenterPointRR;
	
	
	/// <summary>
	/// Accumulated spin in degrees, needed because the front mesh rotations are rebuilt each frame
	/// to include steering.
	/// </summary>
	private float RotationValueFL = 0f;
	
	private float RotationValueFR = 0f;
	
	private GameObject Buttons;
	private int Sound;
	
	private void Start ()
	{
		Sound = PlayerPrefs.GetInt("Sound", 1);
		
		Buttons = GameObject.FindGameObjectWithTag("GUIVehicles");
		// The tagged object and every named child must exist, or these lookups throw.
		Stop = Buttons.transform.FindChild("Stop").GetComponent<VCButtonBase>();
		Forward = Buttons.transform.FindChild("Forward").GetComponent<VCButtonBase>();
		Back = Buttons.transform.FindChild("Back").GetComponent<VCButtonBase>();
		Left = Buttons.transform.FindChild("Left").GetComponent<VCButtonBase>();
		Right = Buttons.transform.FindChild("Right").GetComponent<VCButtonBase>();
		
		rigidbody.centerOfMass = new Vector3 (0f, CoG, 0f);
	}
	
	
	RaycastHit hit;
	
	private void Update ()
	{
		
		if (queryUserInput == true) 
		{
			
			// Playing only when the sound is stopped keeps the loop from restarting every frame.
			if(Sound == 1 && !audio.isPlaying)
			{
				audio.Play();
			}
			if (Left.Pressed == true) {
				colliderFL.steerAngle = -MaxSteeringAngle;
				colliderFR.steerAngle = -MaxSteeringAngle;
			}
			// Right wins when both directions are held, because it is checked last.
			if (Right.Pressed == true)
			{
				colliderFL.steerAngle = MaxSteeringAngle;
				colliderFR.steerAngle = MaxSteeringAngle;
			}
			
			if(Left.Pressed == false && Right.Pressed == false)
			{
				colliderFL.steerAngle = 0f;
				colliderFR.steerAngle = 0f;
			}
			
			// While Stop is held, motor torque is left unchanged, so the last torque persists
			// under braking.
			if(Stop.Pressed == true)
			{
				colliderRL.brakeTorque = brake;
				colliderRR.brakeTorque = brake;
				colliderFL.brakeTorque = brake;
				colliderFR.brakeTorque = brake;
			}
			else
			{
			
			colliderRL.brakeTorque = 0f;
			colliderRR.brakeTorque = 0f;
			colliderFL.brakeTorque = 0f;
			colliderFR.brakeTorque = 0f;
			
			
			
			if (Drive == EventDrive.AWD) {
				
				if(Forward.Pressed == true)
				{
					colliderRL.motorTorque = MaxEngineSpeed;
					colliderRR.motorTorque = MaxEngineSpeed;
					colliderFL.motorTorque = MaxEngineSpeed;
					colliderFR.motorTorque = MaxEngineSpeed;
				}
				
				// Back overrides Forward when both are held.
				if(Back.Pressed == true)
				{
					colliderRL.motorTorque = -MaxEngineSpeed;
					colliderRR.motorTorque = -MaxEngineSpeed;
					colliderFL.motorTorque = -MaxEngineSpeed;
					colliderFR.motorTorque = -MaxEngineSpeed;
				}
				
				
				if(Forward.Pressed == false && Back.Pressed == false)
				{
					colliderRL.motorTorque = 0f;
					colliderRR.motorTorque = 0f;
					colliderFL.motorTorque = 0f;
					colliderFR.motorTorque = 0f;
				}
				
			}
			else
			{
				// For example, a Vertical axis of 0.5 with MaxEngineSpeed 150 gives 75 torque on
				// each driven wheel.
				if (Drive == EventDrive.FWD)
				{
					
					colliderFL.motorTorque = MaxEngineSpeed * Input.GetAxis("Vertical");
					colliderFR.motorTorque = MaxEngineSpeed * Input.GetAxis("Vertical");
					
				}
				else
				{
					if (Drive == EventDrive.RWD)
					{
						
						colliderRL.motorTorque = MaxEngineSpeed * Input.GetAxis("Vertical");
						colliderRR.motorTorque = MaxEngineSpeed * Input.GetAxis("Vertical");
						
					}
				}
			}
			}
		}
		else
		{
			
			if(Sound == 1 && audio.isPlaying)
			{
				audio.Stop();
				}
			
			colliderRL.brakeTorque = brake;
			colliderRR.brakeTorque = brake;
			colliderFL.brakeTorque = brake;
			colliderFR.brakeTorque = brake;
		}
		
		// Keeps the right front steer angle equal to the left in every branch.
		colliderFR.steerAngle = colliderFL.steerAngle;
		ColliderCenterPointFL = colliderFL.transform.TransformPoint (colliderFL.center);
		ColliderCenterPointFR = colliderFR.transform.TransformPoint (colliderFR.center);
		ColliderCenterPointRL = colliderRL.transform.TransformPoint (colliderRL.center);
		ColliderCenterPointRR = colliderRR.transform.TransformPoint (colliderRR.center);
		
		// The ray covers suspension travel plus radius. On a hit, the mesh sits one radius above
		// the contact point; otherwise it hangs at full suspension. For example, with radius 0.4
		// and a hit 0.5 below the centre, the mesh is 0.1 below the centre.
		if (Physics.Raycast (ColliderCenterPointFL, -colliderFL.transform.up, out hit, colliderFL.suspensionDistance + colliderFL.radius))
		{
			wheelFL.transform.position = hit.point + colliderFL.transform.up * colliderFL.radius;
		}
		else
		{
			wheelFL.transform.position = ColliderCenterPointFL - colliderFL.transform.up * colliderFL.suspensionDistance;
		}
		if (Physics.Raycast (ColliderCenterPointFR, -colliderFR.transform.up, out hit, colliderFR.suspensionDistance + colliderFR.radius))
		{
			wheelFR.transform.position = hit.point + colliderFR.transform.up * colliderFR.radius;
		}
		else
		{
			wheelFR.transform.position = ColliderCenterPointFR - colliderFR.transform.up * colliderFR.suspensionDistance;
		}
		
		if (Physics.Raycast (ColliderCenterPointRL, -colliderRL.transform.up, out hit, colliderRL.suspensionDistance + colliderRL.radius))
		{
			wheelRL.transform.position = hit.point + colliderRL.transform.up * colliderRL.radius;
		}
		else
		{
			wheelRL.transform.position = ColliderCenterPointRL - colliderRL.transform.up * colliderRL.suspensionDistance;
		}
		if (Physics.Raycast(ColliderCenterPointRR, -colliderRR.transform.up, out hit, colliderRR.suspensionDistance + colliderRR.radius))
		{
			wheelRR.transform.position = hit.point + colliderRR.transform.up * colliderRR.radius;
		}
		else
		{
			wheelRR.transform.position = ColliderCenterPointRR - colliderRR.transform.up * colliderRR.suspensionDistance;
		}
		// Multiplying rpm by 6 gives degrees per second, so 300 rpm at 0.02 s per frame turns 36
		// degrees. The right-side meshes spin with the opposite sign.
		wheelFL.Rotate(colliderFL.rpm * 6f * Time.deltaTime, 0f, 0f);
		wheelFR.Rotate(colliderFR.rpm * -6f * Time.deltaTime, 0f, 0f);
		wheelRL.Rotate(colliderRL.rpm * 6f * Time.deltaTime, 0f, 0f);
		wheelRR.Rotate(colliderRR.rpm * -6f * Time.deltaTime, 0f, 0f);
		
		// These front totals are what count, because the rotations assigned below overwrite the
		// front Rotate calls above.
		RotationValueFL += colliderFL.rpm * 6f * Time.deltaTime;
		RotationValueFR+= colliderFR.rpm * 6f * Time.deltaTime;
		wheelFL.transform.rotation = colliderFL.transform.rotation * Quaternion.Euler(RotationValueFL, colliderFL.steerAngle, 0f);
		wheelFR.transform.rotation = colliderFR.transform.rotation * Quaternion.Euler(RotationValueFR * -1f, colliderFR.steerAngle  + 180f, 0f);
		
		// For example, a mean front rpm of 300 with MaxEngineSpeed 150 gives 300/600 + 1 = 1.5.
		// Pitch never drops below 1 and is capped at 2.
		audio.pitch = Mathf.Abs((colliderFL.rpm + colliderFR.rpm) / 2 / (MaxEngineSpeed * 4f)) +1 ;
		
		if (audio.pitch > 2f)
		{
			audio.pitch = 2f;
		}
	}
}
