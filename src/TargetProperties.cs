/*
 * Plain data for one target: distance, angles, sight flags, last seen and current positions, and
 * alive state.
 */
using UnityEngine;

public class TargetProperties
{
	public float sqrDistance;
	public float angle;
	public float angleYNormalized;
	
	public bool freeSight;
	public bool wasInViewField;
	
	public Vector3 lastVisiblePosition = Vector3.zero;
	public Vector3 currentPosition = Vector3.zero;
	
	public bool isAlive = true;
}
