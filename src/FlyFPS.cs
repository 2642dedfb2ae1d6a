/*
 * While the motor's control is off and time is running, this turns the object by the look input
 * and moves it freely along the camera's forward and its own right by the joystick.
 */
using UnityEngine;

public class FlyFPS : MonoBehaviour
{

    public float moveSpeed = 1.0f;

    public float rotationX = 0f;
    public float rotationY = 0f;
    public TouchLook  LookCamera;
    public VCAnalogJoystickGuiTexture Joystick;
    private CharacterMotor motor;
    void Awake()
    {
        motor = gameObject.GetComponent<CharacterMotor>();
    }
    void Update()
    {

        if (!motor.canControl && Time.timeScale > 0)
        {
            rotationX += LookCamera.rotationZ;
            rotationY -= LookCamera.rotationX;
            // Pitch is kept between -80 and 80 degrees, and only yaw is applied to the rotation
            // below.
            rotationY = Mathf.Clamp(rotationY, -80, 80);
            transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
            transform.position += LookCamera.transform.forward * moveSpeed * Joystick.AxisYRaw;
            transform.position += transform.right * moveSpeed * Joystick.AxisXRaw;

        }
    }
}
