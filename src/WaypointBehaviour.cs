using UnityEngine;

public class WaypointBehaviour : MonoBehaviour
{

	// Sets renderer to false on start
	void Awake ()
	{
		// Waypoints show only in the editor. In play they are hidden and lose their collider.
		gameObject.renderer.enabled = false;
		if(gameObject.collider != null)
		{
			Destroy(gameObject.collider);
		}
	}
}
