/*
 * Slides a panel of nine key buttons in and out when KeysButton is pressed. OpenClose is 1 while
 * closed and 2 while open. The key textures are shown before the panel opens and hidden only once
 * it has fully closed.
 */
using UnityEngine;

public class KeysManager : MonoBehaviour {
	
	public GameObject KeysGameObject;
	public VCButtonGuiTexture KeysButton;
	public TouchBool Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9;
	public Vector3 OpenVector = new Vector3 (0, 0, 0);
	public Vector3 CloseVector = new Vector3 (-0.75f, 0, 0);
	public bool EnableKeys;
	/// <summary>
	/// OpenClose changes only when the panel reaches its target.
	/// </summary>
	public int OpenClose = 1;
	
	void Update () {
		if(KeysButton.PressBeganThisFrame){
			// A press while closed starts opening. A press while open starts closing.
			if(OpenClose == 1){
				EnableKeys = true;
				Key1.guiTexture.enabled = true;
				Key2.guiTexture.enabled = true;
				Key3.guiTexture.enabled = true;
				Key4.guiTexture.enabled = true;
				Key5.guiTexture.enabled = true;
				Key6.guiTexture.enabled = true;
				Key7.guiTexture.enabled = true;
				Key8.guiTexture.enabled = true;
				Key9.guiTexture.enabled = true;
			}
			else{
				EnableKeys = false;
			}
		}
		if(EnableKeys){
			if(OpenClose == 1){
				KeysGameObject.transform.position = Vector3.Lerp(KeysGameObject.transform.position, OpenVector, Time.deltaTime * 10);
				// Lerp never lands exactly on its target, but Vector3 equality is approximate, so
				// the state still switches.
				if(KeysGameObject.transform.position == OpenVector){
					OpenClose = 2;
				}
			}
		}
		else{
			if(OpenClose == 2){
				KeysGameObject.transform.position = Vector3.Lerp(KeysGameObject.transform.position, CloseVector, Time.deltaTime * 10);
				if(KeysGameObject.transform.position == CloseVector){
					Key1.guiTexture.enabled = false;
					Key2.guiTexture.enabled = false;
					Key3.guiTexture.enabled = false;
					Key4.guiTexture.enabled = false;
					Key5.guiTexture.enabled = false;
					Key6.guiTexture.enabled = false;
					Key7.guiTexture.enabled = false;
					Key8.guiTexture.enabled = false;
					Key9.guiTexture.enabled = false;
					OpenClose = 1;
				}
			}
		}
	}
}
