using UnityEngine;

/// <summary>
/// What an object tells onRefreshTargetList listeners about itself.
/// </summary>
public class AIEventArgs
{
	public string name;
	public float health;
	public Vector3 position;
	public Quaternion rotation;
	public string tag;
}
