/*
 * Holds a TouchBool reference for fire; its Start and Update do nothing.
 */
using UnityEngine;

public class GenerateTouchBool : MonoBehaviour {
	public TouchBool Fire;
	
	void Start () {
			
	}
	
	void Update () {
	
		
		
	}
}
