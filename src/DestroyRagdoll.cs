using UnityEngine;

public class DestroyRagdoll : MonoBehaviour {

	// Use this for initialization
public	float Second = 3;
	void Start () {
	
	// Destroys the whole object Second seconds after it spawns; changing Second later has no
	// effect.
	Destroy(gameObject,Second);
	
	}
}
