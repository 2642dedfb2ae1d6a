using UnityEngine;

public class DynamiteExplosion : MonoBehaviour {

	public float explosionDamage;
	public float explosionRadius = 5;
	public float explosionPower = 10;
	private float Distance;
	public float TimerDestroy = 2;

	void Start() {
		if(PlayerPrefs.GetInt("Sound", 1) == 1){
			audio.Play();
		}
		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere(explosionPos, explosionRadius);
		foreach (Collider hit in colliders) {
			// Only the force needs a rigidbody. The damage message below is sent to every
			// overlapped collider.
			if (hit.rigidbody)
			hit.rigidbody.AddExplosionForce(explosionDamage * 20, explosionPos, explosionRadius, 3);
			
			// Falloff is 1 at the centre and 0 at the radius. Colliders whose pivot lies outside
			// the sphere give a negative value, which counts as no damage. At 2.5 of radius 5 the
			// damage is 50.
			float falloff = 1 - Vector3.Distance(explosionPos, hit.transform.position) / explosionRadius;
			hit.collider.SendMessage("ApplyDamage", Mathf.Max(falloff * 100, 0), SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject, TimerDestroy);
	}
}
