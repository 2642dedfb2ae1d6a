/*
 * Keeps a health value that drops by 10 on each collision or by any amount passed to ApplyDamage,
 * and plays an optional hit clip. It shows health on screen and reports name, health, pose and tag
 * through AIEnemyEvents.onRefreshTargetList at start and on destroy.
 */
using UnityEngine;

public class HealthControllerExample : MonoBehaviour
{

	public float health = 100f;
	public string hitAnimation = string.Empty;
	
	// Use this for initialization
	void Start ()
	{
		if(hitAnimation != string.Empty)
		{
			animation[hitAnimation].wrapMode = WrapMode.Once;
			// Layer 3 with WrapMode.Once lets the hit clip play a single time over lower layers,
			// and Stop keeps it from running at start.
			animation[hitAnimation].layer = 3;
			animation.Stop(hitAnimation);
		}
		
		// The event is raised only when some listener is attached.
		if(AIEnemyEvents.onRefreshTargetList != null)
		{
			AIEventArgs args = new AIEventArgs();
			args.name = gameObject.name;
			args.health = health;
			args.position = gameObject.transform.position;
			args.rotation = gameObject.transform.rotation;
			args.tag = gameObject.tag;
			AIEnemyEvents.onRefreshTargetList(args);
		}
	}
	
	protected void OnCollisionEnter(Collision collision)
	{
		ApplyDamage(10);
	}
	
	public void ApplyDamage(float damage)
	{
		health -= damage;
		if(hitAnimation != string.Empty)
		{
			// PlayNow starts the hit clip at once with a 0.1 second blend instead of waiting
			// behind queued clips.
			animation.CrossFadeQueued(hitAnimation, 0.1f, QueueMode.PlayNow);
		}
	}
	
	void OnGUI()
	{
		GUILayout.Label("Player Health: " + health);
	}
	
	void OnDestroy()
	{
		RefreshTargetLists();		
	}
	
	void RefreshTargetLists()
	{
		if(AIEnemyEvents.onRefreshTargetList != null)
		{
			AIEventArgs args = new AIEventArgs();
			args.name = gameObject.name;
			args.health = health;
			args.position = gameObject.transform.position;
			args.rotation = gameObject.transform.rotation;
			args.tag = gameObject.tag;
			AIEnemyEvents.onRefreshTargetList(args);
		}
	}
}
