/*
 * Drives a thruster held by a fixed joint. While Push or Pull is held, it adds force along the
 * thruster's local down or up axis and sets the particle speed to the matching sign. The sound
 * starts once and stops when both keys are released. Update keeps the joint tied to ConnectBody,
 * and after one second it removes the thruster once the joint loses its body.
 */
using UnityEngine;
using System.Collections;

public class Thruster : MonoBehaviour {
	public float Force = 20;
	public bool Sound, ToogleOn;
	public VCButtonBase Push, Pull;
	public ParticleSystem Particles;
	private FixedJoint Joints;
	public Rigidbody ConnectBody;
	bool SoundPlay, DestroyOn;
	int Prefs;

	void Start () {
		Joints = gameObject.GetComponent<FixedJoint>();
		Prefs = PlayerPrefs.GetInt("Sound", 1);
		StartCoroutine(DestroyTime());
	}
	
	/// <summary>
	/// Gives AddObject and Update one second to connect the joint before an unconnected joint
	/// removes the thruster.
	/// </summary>
	IEnumerator DestroyTime (){
		yield return new WaitForSeconds(1);
		DestroyOn = true;
	}
	
	void FixedUpdate () {
		if(Push.Pressed){
			if(Sound && SoundPlay == false && Prefs == 1){
				audio.Play();
				SoundPlay = true;
			}
			rigidbody.AddRelativeForce(Vector3.up * -Force);
			Particles.startSpeed = -1;
		}
		if(Pull.Pressed){
			if(Sound && SoundPlay == false && Prefs == 1){
				audio.Play();
				SoundPlay = true;
			}
			rigidbody.AddRelativeForce(Vector3.up * Force);
			Particles.startSpeed = 1;
		}
		// With neither key held, the flame speed drops to 0 and the sound flag is reset for the
		// next press.
		if(Push.Pressed == false & Pull.Pressed == false){
			if(SoundPlay){
				audio.Stop();
				SoundPlay = false;
			}
			Particles.startSpeed = 0;
		}
	}
	public void AddObject(float force, bool sound, bool toogleon, int pushset, int pullset, Rigidbody obj){
		ConnectBody = obj;
		Force = force;
		Sound = sound;
		ToogleOn = toogleon;
		Push = VCButtonBase.GetInstance("Key" + pushset);
		Pull = VCButtonBase.GetInstance("Key" + pullset);
	}
	
	void Update () {
		if(!Joints.connectedBody){
			if(DestroyOn){
				Destroy(gameObject);
			}
		}
		if(Joints.connectedBody == null){
			Joints.connectedBody = ConnectBody;
		}
	}
}
