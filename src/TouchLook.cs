using UnityEngine;

/// <summary>
/// Pitches this transform and yaws the player about its own up axis, from touch drags or, when
/// KeyBoard is set, from the mouse axes.
/// </summary>
public class TouchLook : MonoBehaviour {
	public bool KeyBoard;
	public GUITexture moveJoystick;
	public float sensitivityX = 5f;
	public float sensitivityY = 5f;
	public bool invertX;
	public bool invertY;
	public GameObject player;
	public float rotationX;
	public float rotationZ;
	public VCButtonBase DisableCamera;
	public CharacterMotor motor;
	public bool EnabledLook = true;
	iGUICode_OnlyBegin IGUI;
	// Use this for initialization
	void Start () {
		GameObject IGUIOBJECT = GameObject.FindGameObjectWithTag("IGUI");
		IGUI = IGUIOBJECT.GetComponent<iGUICode_OnlyBegin>();
		KeyBoard = IGUI.KeyBoard;
		// Stored values are scaled by 100, so the default 0.2 gives a sensitivity of 20.
		sensitivityX = PlayerPrefs.GetFloat("SensivityX", 0.2f)*100;
		sensitivityY = PlayerPrefs.GetFloat("SensivityY", 0.2f)*100;
	}
    /// <summary>
    /// -1 means no finger currently owns the joystick.
    /// </summary>
    public int moveFingerId = -1; // Store the fingerId
	 bool onoff = true;
	

	void Update () {
		if (EnabledLook) {
			if (KeyBoard == false) {
				if (onoff == true) {
	            	var touchCount = Input.touchCount;//get finger count
		            for (var i = 0; i < touchCount; i++)//loop for finger count
			          {
						Touch touch = Input.GetTouch(i);//get finger count detail
					    if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)//if a touch begins or moves
						{
							if(moveJoystick.HitTest(touch.position))//restrict joy stick movment
			            	{
			              	    moveFingerId = touch.fingerId;

						       // Only this touch is skipped; later touches in this frame still look around.
						       continue;//if a touch is on joystick then restrict camera movment with joystick
		                	}
						//look around or camera movment
							if(moveFingerId != touch.fingerId || moveFingerId == -1)//restrict look around movement on joy stick
			{
								Vector2 deltaPosition = touch.deltaPosition;
								// Degrees this frame are pixel delta × sensitivity × deltaTime;
								// for example 10 × 20 × 0.02 = 4.
								rotationZ = deltaPosition.x * sensitivityX * Time.deltaTime;

								// The rotation is opposite to the finger unless invertX is set.
								rotationZ = invertX ? rotationZ : rotationZ * -1f;
								
								rotationX = deltaPosition.y * sensitivityY * Time.deltaTime;
								
								rotationX = invertY ? rotationX : rotationX * -1f;
								
								transform.Rotate(rotationX, 0f, 0f);
								
								player.transform.Rotate(0f, rotationZ, 0f, Space.Self);
			}
	                	}
				else
			{
			// Any touch that neither begins nor moves clears the last rotation values.
			rotationZ = 0;
			rotationX = 0;


	    // Only the joystick finger's release frees the joystick for the next touch.
	    if(moveFingerId == touch.fingerId)
	        { 
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)//if a touch has ended or is cancelled 
			{
	            moveFingerId = -1;
			}
	        }
				}
			}
			}
			}
			else 
			{
				
				rotationX = -Input.GetAxis("Mouse Y");
		rotationZ = Input.GetAxis("Mouse X");
				
				transform.Rotate(rotationX, 0, 0);
				player.transform.Rotate(0, rotationZ, 0);
			}
			}
		
	}
}
