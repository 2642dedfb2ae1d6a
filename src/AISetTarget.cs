/*
 * Each frame rebuilds a list of every object with the target tag. It records each one's squared
 * distance and checks line of sight with a linecast on the AIController's visible layers. The list
 * is then sorted with visible targets first and nearer ones before farther ones. The first entry
 * becomes the AIController's target, its child TargetPoint becomes otherTargetPoint, and that
 * point is also passed to the SpawnPointBehaviour on the SpawnPoint child. When no tagged objects
 * exist, both controller fields are cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class AISetTarget : MonoBehaviour
{
	private AIController aiController;
	private Transform currentTarget;
	private List<PossibleTargets> targets = new List<PossibleTargets>();
	
	public Transform spawnPoint;
	public string targetTagName = "Player";
	
	void Awake()
	{
		//Find spawn point
		spawnPoint = transform.FindChild("SpawnPoint");
		aiController = GetComponent<AIController>();
		if(!aiController)
		{
			Debug.LogError ("AISetTarget can't find AIController.");
		}		
	}
	
	// Update is called once per frame
	void Update ()
	{
		FillTargetList();
		FindCurrentTarget();
	}
	
	void FillTargetList ()
	{
		GameObject[] pTargets = GameObject.FindGameObjectsWithTag(targetTagName);
		// Rebuilt from scratch each frame, so distance and visibility start reset before
		// FindCurrentTarget fills them in.
		targets.Clear();
		foreach(GameObject obj in pTargets)
		{
			PossibleTargets target = new PossibleTargets();
			target.target = obj.transform;
			target.sqrDistance = 0;
			target.isVisible = false;
			
			targets.Add(target);
		}
	}
	
	void FindCurrentTarget ()
	{
		foreach(PossibleTargets target in targets)
		{
			var viewVector = gameObject.transform.position - target.target.position;
			
			// Squared length skips the square root, and the comparer only needs ordering, not the
			// true distance.
			target.sqrDistance = viewVector.sqrMagnitude;
	
			aiController = GetComponent<AIController>();
			
			
			RaycastHit hitInfo;
			if(Physics.Linecast(gameObject.transform.position, target.target.position, out hitInfo, aiController.visibleLayers.value))
			{
				// Only a hit on the target's own collider counts as visible; a blocker or a child
				// collider hit first marks it hidden.
				if(hitInfo.collider.gameObject == target.target.gameObject)
				{
					target.isVisible = true;
					Debug.Log("true");
				}
				else
				{
					target.isVisible = false;
				}
			}
			else
			{
				target.isVisible = false;
			}
		}
		
		targets.Sort(new FindNearestTargetComparer()); 
		
		SetTarget();		
	}
	
	void SetTarget()
	{
		if(targets.Count > 0)
		{
			// After the sort, index 0 is the nearest visible target, or the nearest hidden one
			// when none is visible.
			currentTarget = targets[0].target;
		}
		else
		{
			currentTarget = null;
			aiController.target = aiController.otherTargetPoint = null;
			return;
		}
		
		aiController.target = currentTarget;
		aiController.otherTargetPoint = currentTarget.FindChild("TargetPoint");
		
		if(spawnPoint != null)
		{
			SpawnPointBehaviour beh = spawnPoint.gameObject.GetComponent<SpawnPointBehaviour>();
			beh.otherTargetPoint = currentTarget.FindChild("TargetPoint");
		}
	}
}
