/*
 * Scrolls the main texture sideways by scrollSpeed texture widths per second of game time.
 */
using UnityEngine;

public class TextureAnimation : MonoBehaviour {
	
	public float scrollSpeed = 0.5F;
	
	void Update () {
		float offset = Time.time * scrollSpeed;
   		renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
	}
	
}
