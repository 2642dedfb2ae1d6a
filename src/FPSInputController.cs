/*
 * Feeds a CharacterMotor each frame with a move direction from the on-screen joystick on Android
 * or the Horizontal/Vertical axes elsewhere. The direction is rotated into the object's facing,
 * and the jump button state is passed along.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterMotor))]

public class FPSInputController : MonoBehaviour {

	
	public VCAnalogJoystickGuiTexture Joystick;
    public VCButtonGuiTexture Jump;

	private CharacterMotor motor;

	void Awake() {
		motor = GetComponent<CharacterMotor>();
	}
	

	void Update ()
	{
        Vector3 directionVector;
        if (Application.platform == RuntimePlatform.Android)
        {
            directionVector = new Vector3(Joystick.AxisXRaw, 0, Joystick.AxisYRaw);
        }
        else
        {
            directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        }
		
	
		if (directionVector != Vector3.zero) {

		    float directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;
			// Length is capped at 1 and then squared, so a half-tilt input of 0.5 moves at 0.25
			// speed.
			directionLength = Mathf.Min(1, directionLength);
			
			directionLength = directionLength * directionLength;
			
		
			directionVector = directionVector * directionLength;
		}
        motor.inputMoveDirection = transform.rotation * directionVector;
        motor.inputJump = Jump.Pressed;
	}
}
