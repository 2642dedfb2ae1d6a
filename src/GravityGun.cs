/*
 * Holds a rigidbody from the screen centre on the FixedJoint Point and ends the hold by dropping,
 * throwing or freezing it. GetUp marks a held object and RotateObject a mode where camera look is
 * off; together they gate every button. The AddForce, Kinematic and DisableCamera buttons move to
 * x 0.5 on a grab and back to x 5.5 on each release. In rotate mode, touch or mouse input turns
 * Point and moves it along its local z between 5.5 and 800.
 */
using UnityEngine;

public class GravityGun : MonoBehaviour
{
private bool GetUp;
private bool RotateObject;

public Camera PlayerCamera;
public float Distance;

public FixedJoint Point;
	
public Rigidbody GetUpObject;

public VCButtonGuiTexture AddForce;
public VCButtonGuiTexture Kinematic;
public VCButtonGuiTexture Fire;

public VCButtonGuiTexture DisableCamera;
public TouchLook LookCamera;

public LineRenderer Line;
public GameObject PointGun;

private float begintouchdistance;
private float touchdistance;
/// <summary>
/// Kept as a field because the Kinematic button later reads the layer of the hit that started the
/// grab.
/// </summary>
private RaycastHit hit;
void Start()
{
}
void Update()
{
if (GetUp)
{
Line.SetPosition(0, PointGun.transform.position);
Line.SetPosition(1, Point.transform.position);
}
    if (Fire.PressBeganThisFrame)
     {
 		if (!GetUp)
 		{
        Ray ray = PlayerCamera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
			if (Physics.Raycast(ray, out hit))
			{
			// Only layers 11 and 14 can be grabbed; any other hit is ignored.
			if (hit.transform.gameObject.layer == 11 || hit.transform.gameObject.layer == 14)
			{
		    if (hit.rigidbody){
        	GetUpObject = hit.rigidbody;
			// Clears the constraints and kinematic flag that the Kinematic button sets, so a
			// frozen object can be picked up again.
			GetUpObject.constraints = RigidbodyConstraints.None;
			// The joint is placed at the hit point before connecting, so the object hangs from
			// where it was hit.
			Point.transform.position = hit.point;
			GetUpObject.isKinematic = false;
			Point.connectedBody = GetUpObject;
			AddForce.gameObject.transform.position = new Vector3(0.5f,0.5f,0);
			Kinematic.gameObject.transform.position = new Vector3(0.5f,0.5f,0);
			DisableCamera.transform.position = new Vector3(0.5f,0.5f,0);
			Line.enabled = true;
			GetUp = true;
			}
			}
			}
		}
		else if (!RotateObject)
		{
		Point.connectedBody = null;
		GetUpObject = null;
		AddForce.gameObject.transform.position = new Vector3(5.5f,0.5f,0);
		Kinematic.gameObject.transform.position = new Vector3(5.5f,0.5f,0);
		DisableCamera.transform.position = new Vector3(5.5f,0.5f,0);
		Line.enabled = false;
		GetUp = false;		
		}
	 }
    if (AddForce.PressBeganThisFrame)
     {
		if (GetUp && !RotateObject)
		{
		Point.connectedBody = null;
        // Force scales with mass, so each object gets the same acceleration (2000 × mass / mass =
        // 2000).
        GetUpObject.rigidbody.AddForce(PlayerCamera.transform.forward * 2000 * GetUpObject.mass);
		GetUpObject = null;
		AddForce.gameObject.transform.position = new Vector3(5.5f, 0.5f, 0f);
		Kinematic.gameObject.transform.position = new Vector3(5.5f, 0.5f, 0);
		DisableCamera.transform.position = new Vector3(5.5f, 0.5f, 0);
		Line.enabled = false;
		GetUp = false;
		}
	 }
	if (Kinematic.PressBeganThisFrame)
     {
		if (GetUp && !RotateObject)
		{
		Point.connectedBody = null;
		// Layer-11 objects turn kinematic; layer-14 objects stay dynamic with every position and
		// rotation axis frozen.
		if (hit.transform.gameObject.layer == 11)
		GetUpObject.isKinematic = true;
		else 
		GetUpObject.constraints = RigidbodyConstraints.FreezePositionX|RigidbodyConstraints.FreezeRotation|RigidbodyConstraints.FreezePositionY|RigidbodyConstraints.FreezePositionZ;
		GetUpObject = null;
		AddForce.gameObject.transform.position = new Vector3(5.5f,0.5f,0);
		Kinematic.gameObject.transform.position = new Vector3(5.5f,0.5f,0);
		DisableCamera.transform.position = new Vector3(5.5f,0.5f,0);
		Line.enabled = false;
		GetUp = false;
		}
	 }
	 if (DisableCamera.PressBeganThisFrame)
	 {
	 // Look is off while rotating, so drag input turns the object instead of the camera.
	 RotateObject = !RotateObject;
		if (RotateObject) 
		LookCamera.EnabledLook = false;
	 	else 
		LookCamera.EnabledLook = true;
	 }
	if (RotateObject)
	{
	if (Application.platform == RuntimePlatform.Android)
	{
	if (Input.touches.Length > 0)
		{
		// The first touch is the reference point for the pinch distance.
		Touch touch1 = Input.touches[0];
		if (Input.touches.Length == 1)
				{
		if (Input.GetTouch(0).phase == TouchPhase.Moved)   
           	Point.transform.Rotate(new Vector3(Input.GetTouch(0).deltaPosition.y,-Input.GetTouch(0).deltaPosition.x,0),Space.World);
				}
		// Pinch distance is measured from the last frame's distance, so each Moved frame adds only
		// its own change: 150 pixels wider adds 0.5 once.
		if (Input.touches.Length == 2)
				{
		if (Input.GetTouch(1).phase == TouchPhase.Began)
		  begintouchdistance = Vector3.Distance(Input.GetTouch(1).position, touch1.position);
		if (Input.GetTouch(1).phase == TouchPhase.Moved)
				{
			    touchdistance = (Vector3.Distance(Input.GetTouch(1).position, touch1.position) - begintouchdistance)/300;
				Point.transform.localPosition = new Vector3(Point.transform.localPosition.x, Point.transform.localPosition.y, Mathf.Clamp(Point.transform.localPosition.z + touchdistance,5.5f, 800));
				begintouchdistance = Vector3.Distance(Input.GetTouch(1).position, touch1.position);
				}
				}
		}
	}
	else {
    	// Off Android, mouse axes rotate, and each frame of scroll moves Point by one unit.
    	Point.transform.Rotate(new Vector3(Input.GetAxis("Mouse Y"),-Input.GetAxis("Mouse X"),0),Space.World);
if (Input.GetAxis("Mouse ScrollWheel") < 0)
	Point.transform.localPosition = new Vector3(Point.transform.localPosition.x, Point.transform.localPosition.y, Mathf.Clamp(Point.transform.localPosition.z - 1,5.5f, 800));
if (Input.GetAxis("Mouse ScrollWheel") > 0)
	Point.transform.localPosition = new Vector3(Point.transform.localPosition.x, Point.transform.localPosition.y, Mathf.Clamp(Point.transform.localPosition.z + 1,5.5f, 800));
    }
	}
}
void OnDisable()
{
// Only undoes a hold that is in progress; it also turns look back on and leaves rotate mode.
if (GetUp) {
		LookCamera.EnabledLook = true;
		Point.connectedBody = null;
		GetUpObject = null;
		AddForce.gameObject.transform.position = new Vector3(5.5f,0.5f,0);
		Kinematic.gameObject.transform.position = new Vector3(5.5f,0.5f,0);
		DisableCamera.transform.position = new Vector3(5.5f,0.5f,0);
		Line.enabled = false;
		GetUp = false;	
		RotateObject = false;
		}


}
}
