/*
 * Lets the player grab and drag a rigidbody at the centre of view by pressing a touch button, and
 * let go with the next press. Update turns the button into a single press event; a press while
 * holding ends the hold, otherwise a ray from the screen centre finds layer-11 rigidbodies and the
 * nearest visible one starts the DragObject coroutine. The coroutine drives the held object only
 * by SendMessage calls, and every release goes through LostObjectTooFar, which resets the shared
 * Holding and StartHold flags.
 */
using UnityEngine;
using System.Collections;

public class FPSDragObject : MonoBehaviour 
{
	
public float distance = 1.3f;
public float distancecamera;

public Transform Eyes;		
public Transform Body;

/// <summary>
/// Edge detection: Use is true only on the frame the button changes from released to pressed.
/// </summary>
private bool btnUsePressed;
private bool btnUse;
private bool Use;

private bool StartHold;
private bool Holding;
public GameObject HoldObject;
private Vector3 lAnchor;

public TouchBool Fire;


void Start () 
{
	Body = transform;
	Use = false;
	Eyes = FindCamera().transform;
}
void Update ()
{
	btnUse = Fire.Active;
	Use = false;
	if(btnUse)
	{
		if(!btnUsePressed)
		{
			Use = true;
			btnUsePressed = true;
		}
	}
	else 
	{
		btnUsePressed = false;		
	}
if(!Use)
{
	return;
}
// Clearing Holding makes the DragObject loop exit on its next frame, and that exit sends the
// release.
if(Holding)
{
	Holding = false;
	return;
}	
RaycastHit hit;
// Layer 0 only, used to test whether something blocks the view of a candidate.
var mask = 1 << 0;
Ray ray = Eyes.camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));

float searchDistance = 1.8f;

// Keyed by rigidbody instance ID, so a body hit through several colliders is stored once.
Hashtable GOHits = new Hashtable();  

//++++++++++++++++++++++++++++++++++++++++++++++++++++
// Search all Rigidbody under Player sight
for (float i = 0; i <= searchDistance; i += 0.25f) 
{
if (Physics.Raycast(ray, out hit) && hit.transform.gameObject.layer == 11) 
	{  
		distancecamera = hit.distance;
		
	Rigidbody rigid = hit.collider.attachedRigidbody;
	// if it's hash it's already found
      if(!GOHits.ContainsKey(rigid.GetInstanceID()))
		           GOHits.Add(rigid.GetInstanceID(),rigid.gameObject);
	}
}
//++++++++++++++++++++++++++++++++++++++++++++++++++++
// Search Shortest distanced rigidbodies
GameObject GO;
GameObject GOnear = null;
// Candidates 1000 units or more from the eyes are never chosen.
float GOnearDistance = 1000;
foreach(DictionaryEntry pair in GOHits) 
	{
		GO = pair.Value as GameObject;
		Vector3 dist = GO.transform.position - Eyes.position;
		float currDistance = dist.magnitude;
		if (currDistance < GOnearDistance)
		{	
			if ( !Physics.Raycast(Eyes.position, GO.transform.position - Eyes.position, currDistance,mask))
			{
				if (GO.layer == 11)
				{ 
					GOnear = GO;
					GOnearDistance = currDistance;
				}
				else 
				{
					GOnearDistance = currDistance;
				}
			}
		}
	}
	GOHits.Clear();
	if (GOnear)
	{	
	Holding = true;
	HoldObject = GOnear;
	StartCoroutine ("DragObject");
	}
}
IEnumerator DragObject()
{	
	while (Holding)
	{
		// Anchor in body space: y is view pitch (y/z) times distance plus 0.4, clamped to
		// -0.8..1.35; z is the hit distance. Looking along (0, 0.5, 0.866) gives 0.577 × 1.3 + 0.4
		// = 1.15.
		lAnchor = transform.InverseTransformDirection(Eyes.forward);
		lAnchor.y = Mathf.Clamp(lAnchor.y/Mathf.Clamp(lAnchor.z,0.1f,1) * distance+0.4f, -0.8f, 1.35f);
		lAnchor.z = Mathf.Clamp(distancecamera, 0, 500);
		// The held object was destroyed while held, so release and stop.
		if (!HoldObject)
		{
			LostObjectTooFar();
			break;
		}
		HoldObject.SendMessage("SetAparams", transform.TransformPoint(lAnchor), SendMessageOptions.DontRequireReceiver);
		HoldObject.SendMessage("SetRparams", transform.rotation, SendMessageOptions.DontRequireReceiver);			
		// StartHold makes SetHparams and TakeObject go out once per hold; LostObjectTooFar resets
		// it.
		if(!StartHold)
		{
		HoldObject.SendMessage("SetHparams", transform.gameObject, SendMessageOptions.DontRequireReceiver);
		HoldObject.SendMessage("TakeObject", null, SendMessageOptions.DontRequireReceiver);
		StartHold = true;
		}
		yield return null;
	}
	if(HoldObject)
	{
	LostObjectTooFar();
	}
}
void LostObjectTooFar()
{
	if(HoldObject)
		{
		HoldObject.SendMessage("LeaveObject",transform.forward*2, SendMessageOptions.DontRequireReceiver);
		HoldObject = null;
		}
	Holding = false;
	StartHold = false;
}
Camera FindCamera()
{
return Camera.main;
}
void SetHoldObject(GameObject obj)
{
HoldObject = obj;
}
void Of()
{
btnUse = false;
}
/// <summary>
/// The new distance is used as anchor z from the next coroutine frame until the next grab replaces
/// it.
/// </summary>
public void SelectDistanceCamera(float distances)
{
distancecamera = distancecamera + distances;
}

}
