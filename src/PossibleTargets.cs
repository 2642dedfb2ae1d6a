using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PossibleTargets 
{
	public Transform target { get; set; }
	/// <summary>
	/// Squared distance skips the square root and gives the same ordering as true distance.
	/// </summary>
	public float sqrDistance { get; set; }
	public bool isVisible { get; set; }
}

/// <summary>
/// Visible targets come before hidden ones, then ascending squared distance. Equal pairs return 0.
/// </summary>
public class FindNearestTargetComparer : IComparer<PossibleTargets>
{ 
	public int Compare(PossibleTargets x, PossibleTargets y)
	{
		PossibleTargets xPoss = x as PossibleTargets;
		PossibleTargets yPoss = y as PossibleTargets;
		
		if(xPoss.isVisible == true && yPoss.isVisible == false)
		{
			return -1;
		}
		else if(xPoss.isVisible == false && yPoss.isVisible == true)
		{
			return 1;
		}
		else
		{
			if(xPoss.sqrDistance < yPoss.sqrDistance)
			{
				return -1;
			}
			else if(xPoss.sqrDistance > yPoss.sqrDistance)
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
