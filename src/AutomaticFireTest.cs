using UnityEngine;

public class AutomaticFireTest : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// GetButton is true every frame the button is held, so "fullshot" keeps playing until
		// release.
		if(Input.GetButton("Fire1"))
		{
			animation.CrossFade("fullshot");	//animation clip name							
		}
		else
		{
			animation.CrossFade("idle");					
		}
	}
}
