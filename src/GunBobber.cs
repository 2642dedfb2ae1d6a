/*
 * Sways the gun while the player's CharacterController is grounded and moving faster than 1. A
 * sine of movingTime plus joystick X drives horizontal sway, an absolute cosine drives vertical
 * sway and joystick Y drives depth, each eased toward its target at Time.deltaTime × 5. When
 * movement stops, H and V ease to zero and a coroutine clears on two seconds later, which stops
 * position writes.
 */
using UnityEngine;
using System.Collections;

public class GunBobber : MonoBehaviour
{
	public VCAnalogJoystickBase Joystick;
	public GameObject Player;
	public float movingSpeed = 0.82f;
	private float movingTime;
	private float gunHolderH = 0f;
	private float gunHolderV = 0f;
	private float gunHolderB = 0f;
	CharacterController controller;
	public bool on;

    // Store the transform in a variable for easy accesibility
    private Transform MyTransform;
 	void Start()
	{
		MyTransform = transform;
		controller = Player.GetComponent<CharacterController>();
	}
	void FixedUpdate()
	{
		if (controller.velocity.magnitude > 1 && controller.isGrounded ) 
			{
				movingTime += Time.deltaTime * movingSpeed;
		// Make our gun go from swaying left-to-right to right-to-left again in a specified amount of time
			float angle = -movingTime * 540 * Mathf.Deg2Rad;
			float breathingGun = Mathf.Sin(angle);
			float cosValue = Mathf.Abs(Mathf.Cos(angle + 90));

			if (!on) 
				{
				on = true;
				}

				gunHolderH = Mathf.Lerp (gunHolderH, -2.0f * Joystick.AxisXRaw + breathingGun,  Time.deltaTime*5);
				gunHolderV = Mathf.Lerp (gunHolderV, cosValue,  Time.deltaTime*5);
				gunHolderB = Mathf.Lerp (gunHolderB, -0.4f*Joystick.AxisYRaw,  Time.deltaTime*5);
			}
		else if (on)  
		{
			movingTime = 0;
			gunHolderH = Mathf.Lerp (gunHolderH,  0,  Time.deltaTime*5);
			gunHolderV = Mathf.Lerp (gunHolderV,  0,  Time.deltaTime*5);
			StartCoroutine(SwitchOffLater());
		}
		if (on) 
		{
		// Divisors shrink the offsets: gunHolderH of 1 moves the gun 0.04 sideways.
		Vector3 gunpos = new Vector3(gunHolderH/25,gunHolderV/50,gunHolderB/5);
		MyTransform.localPosition = gunpos;
		}
	}
IEnumerator SwitchOffLater()
{
yield return new WaitForSeconds(2);
on=false;
}
}
