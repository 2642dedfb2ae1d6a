/*
 * On each collision, every Damage entry whose tag matches the other object sends its own random
 * ApplyDamage amount to this object.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Damage
{
	public string tag = string.Empty;
	public int minDamage = 10;
	public int maxDamage = 20;
}

public class CollisionDamageController : MonoBehaviour
{
	public List<Damage> CollisionDamages;
	
	protected void OnCollisionEnter(Collision collision)
	{
		string tag = collision.gameObject.tag;
		foreach(Damage damage in CollisionDamages)
		{
			if(damage.tag == tag)
			{
				// The integer Random.Range leaves out the maximum, so 10 and 20 yield 10 to 19.
				int d = Random.Range(damage.minDamage, damage.maxDamage);
				gameObject.SendMessage("ApplyDamage", d);
			}
		}
	}
}
