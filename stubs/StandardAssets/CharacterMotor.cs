// Replacement for Unity's standard-assets CharacterMotor (the first-person motor): walks, jumps and falls through its CharacterController.
using UnityEngine;

[System.Serializable]
public class CharacterMotorMovement
{
	public float gravity = 20f;
}

[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour
{
	public bool canControl = true;
	public Vector3 inputMoveDirection = Vector3.zero;
	public bool inputJump;
	public float maxForwardSpeed = 10f;
	public float baseHeight = 1f;
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	float verticalSpeed;
	CharacterController controller;

	void Awake()
	{
		controller = GetComponent<CharacterController>();
	}

	// Input is used only while canControl; gravity always pulls (fly mode sets it to 0).
	void FixedUpdate()
	{
		if (controller.isGrounded && verticalSpeed <= 0f)
			verticalSpeed = canControl && inputJump ? (float)System.Math.Sqrt(2f * baseHeight * movement.gravity) : 0f;
		verticalSpeed -= movement.gravity * Time.deltaTime;
		Vector3 move = canControl ? inputMoveDirection * maxForwardSpeed : Vector3.zero;
		move.y = verticalSpeed;
		controller.Move(move * Time.deltaTime);
	}
}
