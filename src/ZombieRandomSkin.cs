using UnityEngine;

public class ZombieRandomSkin : MonoBehaviour {
	public Texture[] Skin;
	// Use this for initialization
	void Start () {
		// The integer Range excludes Skin.Length; an empty array makes Skin[0] throw.
		renderer.material.mainTexture = Skin[Random.Range(0, Skin.Length)];
	}
	
}
