using UnityEngine;

/// <summary>
/// Walks its object straight toward target at speed units a second. AISetTarget sets target and
/// otherTargetPoint each frame; visibleLayers are the layers AISetTarget's line of sight tests.
/// </summary>
public class AIController : MonoBehaviour
{
	public Transform target;
	[HideInInspector]
	public Transform otherTargetPoint;
	public LayerMask visibleLayers = -1;
	public float targetPointHeight = 1f;
	public float speed = 2f;
	
	void Update ()
	{
		if(target == null)
		{
			return;
		}
		
		Vector3 toTarget = target.position - transform.position;
		float step = speed * Time.deltaTime;
		if(toTarget.magnitude <= step)
		{
			transform.position = target.position;
		}
		else
		{
			transform.position += toTarget.normalized * step;
		}
	}
}
