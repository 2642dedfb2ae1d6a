using UnityEngine;

public class AnimationPlayer : MonoBehaviour {
	
	public Animation animationTarget;
	public CharacterController character;
	public TouchBool Fire;
	public TouchBool Reload;
	public float maxForwardSpeed    = 6.0f;
	public float maxBackwardSpeed   = 4.0f;
	public float maxSidestepSpeed   = 3.0f;
		
	private Transform thisTransform;
	
	
	void Start () 
	{
		thisTransform = transform;
	}
	
	void Update () {
		
		// Animation.CrossFade gradually applies an animation, fading out all animations currently playing over the period of the fade
		// Here we apply our movement animation. We vary the speed or duration of the animation between 0.25x and 1.0x the range
		// of our character's forward, backward and sidestep speeds.
		// If you use a different games speeds you will need to edit this accordingly.	
		
		Vector3 velocity = character.velocity;
		// Ignores vertical speed so jumping or falling does not count as movement.
		Vector3 moveXZ = velocity;
		moveXZ.y = 0;
		
		float speed = moveXZ.magnitude;
		if (speed > 0)
		{
			float forwardSpeed = Vector3.Dot(thisTransform.forward, moveXZ);
			float sideSpeed = Vector3.Dot(thisTransform.right, moveXZ);
			
			float speedPerc = 0.0f;
			// The larger of the forward and sideways parts picks the clip; a tie goes to the
			// sidestep clips.
			if (Mathf.Abs(forwardSpeed) > Mathf.Abs(sideSpeed))
			{
				if (forwardSpeed > 0)
				{
					// The clamp's upper bound is the max speed, not 1, but Lerp clamps to 1
					// itself: 3 of 6 gives 0.5 and clip speed 0.625.
					speedPerc = Mathf.Clamp(Mathf.Abs(speed/maxForwardSpeed), 0.0f, maxForwardSpeed);
					animationTarget["Run"].speed = Mathf.Lerp(0.25f, 1.0f, speedPerc);
					animationTarget.CrossFade("Run");
				}
				else
				{
					speedPerc = Mathf.Clamp(Mathf.Abs(speed/maxBackwardSpeed), 0.0f, maxBackwardSpeed);
					animationTarget["WalkBack"].speed = Mathf.Lerp(0.25f, 1.0f, speedPerc);
					animationTarget.CrossFade("WalkBack");
				}
			}
			else
			{
				speedPerc = Mathf.Clamp(Mathf.Abs(speed/maxSidestepSpeed), 0.0f, maxSidestepSpeed);
				
				if (sideSpeed > 0)
				{
					animationTarget["RunRight"].speed = Mathf.Lerp(0.25f, 1.0f, speedPerc);
					animationTarget.CrossFade("RunRight");
				}
				else
				{
					animationTarget["RunLeft"].speed = Mathf.Lerp(0.25f, 1.0f, speedPerc);
					animationTarget.CrossFade("RunLeft");
				}
				
			}
		}
		else
		{
			// If there is no movement, play the animation idle
			animationTarget.CrossFade("Idle");
		}
		
		
	}
	
}
