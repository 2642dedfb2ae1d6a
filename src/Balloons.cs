/*
 * Lifts a target body with a floating balloon. AddObject links the balloon's spring joint to an
 * anchor body and the anchor's hinge to the target. After that, each physics step pushes the
 * balloon up by force and redraws the rope from balloon to anchor. Start looks the target up again
 * by the name AddObject stored. ApplyDamage removes balloon and anchor together.
 */
using UnityEngine;
using System.Collections;

public class Balloons : MonoBehaviour {

	public Rigidbody objj;
	public Rigidbody BalloonsPoint;
	public Vector3 force = new Vector3(0, 20, 0);
	public GameObject BalloonMesh;
	public SpringJoint ppp;
	public LineRenderer ttt;
	public HingeJoint rrr;
	public bool LineOn;
	public string objjName;
	public bool DestroyOn;

	void Start () {
		ppp = transform.GetComponent<SpringJoint>();
		ttt = transform.GetComponent<LineRenderer>();
		BalloonMesh = GameObject.Find("BalloonsBeta/Balloons/Mesh1");
		// Update may remove the balloon only after this one-second delay, which gives the hinge
		// time to be connected.
		StartCoroutine(DestroyTime());
		objj = GameObject.Find(objjName).rigidbody;
		rrr = BalloonsPoint.transform.GetComponent<HingeJoint>();
		rrr.connectedBody = objj;
		ttt.SetWidth(0.05F, 0.2F);
	}
	
	IEnumerator DestroyTime (){
		yield return new WaitForSeconds(1);
		DestroyOn = true;
	}
		
	void FixedUpdate () {
		if(objj == null){
			ttt.enabled = false;
		}
		// Only AddObject sets LineOn, so there is no lift and no rope before the balloon is
		// attached.
		if(LineOn){
			rigidbody.AddForce(force);
			ttt.SetPosition(0, transform.position);
			ttt.SetPosition(1, BalloonsPoint.transform.position);
		}
	}
	void StartSaveInfo (){
		objj = GameObject.Find(objjName).rigidbody;
		rrr = BalloonsPoint.transform.GetComponent<HingeJoint>();
		rrr.connectedBody = objj;
		ttt.SetWidth(0.05F, 0.2F);
	}
		
	public void AddObject (Rigidbody obj, float maxdist, float forcemax, Color color, Rigidbody point){
		objj = obj;
		objjName = objj.name;
		BalloonsPoint = point;
		
		rrr = BalloonsPoint.transform.GetComponent<HingeJoint>();
		ppp.connectedBody = BalloonsPoint;
		rrr.connectedBody = objj;
		
		// The weapon passes the rope slider value times 3, so a slider value of 1 gives a maximum
		// distance of 3 / 5 = 0.6.
		ppp.maxDistance = maxdist/5;
		force.y = forcemax;
		BalloonMesh.renderer.material.SetColor("_Color", color);
		LineOn = true;
	}
	/// <summary>
	/// When the hinge loses its body, the balloon and its anchor go together once the one second
	/// delay has passed, so the anchor's hinge is never read after it is destroyed.
	/// </summary>
	void Update () {
		if(!rrr.connectedBody){
			if(DestroyOn){
				Destroy (gameObject);
				Destroy (BalloonsPoint.gameObject);
			}
		}
	}
	public void ApplyDamage (float info){
		Destroy (BalloonsPoint.gameObject);
		Destroy (gameObject);
	}
}
