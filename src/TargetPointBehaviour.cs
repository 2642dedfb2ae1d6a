/*
 * Marks a target point by removing its collider in play mode. In the editor it draws a sphere
 * gizmo: green, with a red ray, when the parent has an AIController, otherwise red.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TargetPointBehaviour : MonoBehaviour
{
	void Awake ()
	{
		if(Application.isPlaying)
		{
			if(gameObject.collider != null)
			{
				Destroy(gameObject.collider);
			}
		}
	}
	
	public void OnDrawGizmos()
	{
		if(!Application.isPlaying)
		{
			if(gameObject.transform.parent.GetComponent<AIController>() != null)
			{
				Gizmos.color = Color.green;
				AIController pAIController = gameObject.transform.parent.GetComponent<AIController>();
				// The red ray runs straight down from this point, with length equal to the
				// controller's targetPointHeight.
				Debug.DrawRay (transform.position, -Vector3.up * pAIController.targetPointHeight, Color.red);
			}
			else
			{
				Gizmos.color = Color.red;
			}

			Gizmos.DrawWireSphere(gameObject.transform.position, 0.1f);
		}
	}
}
