/*
 * Holds one candidate target with its squared distance and visibility. The comparer orders
 * candidates with visible ones first, then by ascending squared distance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PossibleTargets 
{
	public Transform target { get; set; }
	public float sqrDistance { get; set; }
	public bool isVisible { get; set; }
}

public class FindNearestTargetComparer : IComparer<PossibleTargets>
{ 
	public int Compare(PossibleTargets x, PossibleTargets y)
	{
		if(x.isVisible == true && y.isVisible == false)
		{
			return -1;
		}
		else if(x.isVisible == false && y.isVisible == true)
		{
			return 1;
		}
		else
		{
			// With equal visibility, distance decides; 4 sorts before 9.
			if(x.sqrDistance < y.sqrDistance)
			{
				return -1;
			}
			else if(x.sqrDistance > y.sqrDistance)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
	}
}
