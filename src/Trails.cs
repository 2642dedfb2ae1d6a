/*
 * Sets a TrailRenderer's width and lifetime, and loads a local image file as the texture of the
 * renderer's first material.
 */
using UnityEngine;
using System.Collections;

public class Trails : MonoBehaviour {
	public bool SetTexture;
	public string TextureURL;
	TrailRenderer Trail;
	public float Lengths, StartSize, EndSize;

	/// <summary>
	/// Awake runs during Instantiate, so Trail is already cached when the weapon calls Add straight
	/// afterwards.
	/// </summary>
	void Awake () {
		Trail = gameObject.GetComponent<TrailRenderer>();
	}
	
	void Start () {
		if(SetTexture){
			StartCoroutine(ImportTexture());
		}
		UpdateTrail();
	}
	public void Add (float length, float start, float end, string url) {
		Lengths = length;
		StartSize = start;
		EndSize = end;
		TextureURL = url;
		SetTexture = true;
		StartCoroutine(ImportTexture());
		UpdateTrail();
	}
	void UpdateTrail () {
		Trail.startWidth = StartSize;
		Trail.endWidth = EndSize;
		// TrailRenderer.time is the trail's lifetime in seconds; the weapon passes the length
		// slider times 10.
		Trail.time = Lengths;
	}
	IEnumerator ImportTexture(){
		var www = new WWW("file://" + TextureURL);
		yield return www;
		renderer.materials[0].mainTexture = www.texture;
		www.Dispose();
	}
}
