/*
 * Wraps one clip with its volume and rolloff settings. Init adds an AudioSource to the owning
 * object that neither loops nor plays on awake, and Play starts it. Init must run before Play, and
 * without a clip neither does anything.
 */
using UnityEngine;

[System.Serializable]
public class AISoundObject
{
	[SerializeField]
	public AudioClip soundfile;
	[SerializeField]
	public float soundVolume = 1;
	[SerializeField]
	public AudioRolloffMode audioRolloffMode;
	
	private AudioSource audioSource;
	
	[HideInInspector]
	public GameObject gameObject;
		
	public void Play()
	{
		if(soundfile != null)
		{
			audioSource.Play();
		}
	}
	
	public void Init(GameObject parentObject)
	{
		gameObject = parentObject;
		Init ();
	}
	
	public void Init()
	{
		if(soundfile != null)
		{
			audioSource = gameObject.AddComponent("AudioSource") as AudioSource;
			audioSource.clip = soundfile;
			audioSource.loop = false;
			audioSource.volume = soundVolume;
			audioSource.playOnAwake = false;
			audioSource.rolloffMode = audioRolloffMode;
		}
	}
}
