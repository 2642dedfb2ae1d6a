/*
 * Also runs in the editor, where it only draws a blue sphere gizmo. In play mode it removes its
 * collider and, when lookAtTargetPoint is set, turns toward otherTargetPoint every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpawnPointBehaviour : MonoBehaviour
{
	public bool lookAtTargetPoint;
	[HideInInspector]
	public Transform otherTargetPoint;
	private AIController aiController;
	
	void Start ()
	{
		if(Application.isPlaying)
		{
			if(gameObject.collider != null)
			{
				Destroy(gameObject.collider);
			}
		
			if(lookAtTargetPoint)
			{
				// At start the look point comes from a TargetPointBehaviour under the target of an
				// AIController found beside this object. AISetTarget also writes otherTargetPoint
				// each frame.
				aiController = transform.parent.gameObject.GetComponentInChildren<AIController>();
				if(aiController.target != null)
				{
					if(aiController.target.gameObject.GetComponentInChildren<TargetPointBehaviour>() != null)
					{
						TargetPointBehaviour targetPoint = aiController.target.gameObject.GetComponentInChildren<TargetPointBehaviour>();
						otherTargetPoint = targetPoint.gameObject.transform;
					}
				}
			}
		}
	}
	
	public void Update()
	{
		if(Application.isPlaying)
		{
			if(lookAtTargetPoint)
			{
				gameObject.transform.LookAt(otherTargetPoint);		
			}
		}
	}
	
	public void OnDrawGizmos()
	{
		if(!Application.isPlaying)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawWireSphere(gameObject.transform.position, 0.1f);
		}
	}
}
