using UnityEngine;

public class Dynamite : MonoBehaviour {

	public VCButtonBase Key;
	public float Damage, Delay;
	public GameObject DestroyExplosion;
	public bool DestroyObj = true;
	bool DelayTime;

	void Start () {
	
	}
	
	void Update () {
		if(DelayTime){
			Delay -= Time.deltaTime;
		}
		// A press only starts the countdown. Later presses do not restart it.
		if(Key.PressBeganThisFrame){
			DelayTime = true;
		}
		// While DestroyObj is false the object stays, but it explodes only once: the script
		// turns itself off after the explosion.
		if(Delay < 0){
			GameObject g = Instantiate(DestroyExplosion, transform.position, Quaternion.identity) as GameObject;
			DynamiteExplosion d = g.GetComponent<DynamiteExplosion>();
			d.explosionDamage = Damage;
			if(DestroyObj){
				Destroy(gameObject);
			}
			enabled = false;
		}
	}
	
	public void Add(float damage, float delay, int key){
		Damage = damage;
		Delay = delay;
		// The key index is zero based while the key names start at 1, so index 0 maps to "Key1".
		Key = VCButtonBase.GetInstance("Key" + (key + 1));
	}
}
