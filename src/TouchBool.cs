/*
 * Gives a GUITexture button three flags: Active (held), ActiveDown (pressed) and ActiveUp
 * (released). They come from touches or from a keyboard key, chosen by the IGUI object's KeyBoard
 * value at Start. For keys, Unity's key state is copied each frame. For touch, Update sets the
 * flags from Began and Ended touches on the texture, and LateUpdate clears ActiveDown and
 * ActiveUp, when TouchDown or TouchUp is set, after other scripts' Update has read them. Colors
 * tints the texture while any flag is on.
 */
using UnityEngine;

[AddComponentMenu("Scripts/TouchBool")]

public class TouchBool : MonoBehaviour {
	public KeyCode Key;
	public bool TouchUp;
	public bool TouchDown;
	public bool Active;
	public bool ActiveDown;
	public bool ActiveUp;
	public bool Colors;
	public float TimeNumber = 5;
	
	private iGUICode_OnlyBegin IGUI;
	private bool Editors = true;
	private Color DefaultColor = new Color(0.5f,0.5f,0.5f,0.5f);
	private Color TouchColor = new Color(0.02f,0.663f,0.835f,0.25f);
	  	
	void Start() {
		
		GameObject IGUIs = GameObject.FindGameObjectWithTag("IGUI");
		IGUI = IGUIs.GetComponent<iGUICode_OnlyBegin>();
	    Editors = IGUI.KeyBoard;
	   	
	   	Active = false;
	    ActiveDown =false;
	    ActiveUp=false;
	}
	
	/// <summary>
	/// Run from Update, so every frame's Began and Ended touches are seen.
	/// </summary>
	void UpdateTouches() {
		if(Editors == false){			
			foreach (Touch touch in Input.touches) 
			{
				if (touch.phase != TouchPhase.Canceled)
				{
					// Began and Ended are each checked against the texture, so a release outside
					// it does not clear Active.
					if(touch.phase == TouchPhase.Began && guiTexture.HitTest (touch.position))
					{

						Active = true;
						ActiveDown= true;
					}
					if(touch.phase == TouchPhase.Ended && guiTexture.HitTest (touch.position))
					{
							Active = false;
						ActiveDown= false;
						
						if(TouchUp==true){ActiveUp = true;}
					}				
				}	
			}
		}
	}
	 
	void Update () {
		
		UpdateTouches();
		 if(Editors == true)
		    {
				Active = Input.GetKey (Key);
				ActiveDown = Input.GetKeyDown (Key);
				ActiveUp = Input.GetKeyUp (Key);
		    }
		if(Colors==true)
			{	
				if(Active == true  || ActiveDown == true || ActiveUp == true )
				{
					guiTexture.color = TouchColor;
				}
				else{
					guiTexture.color = DefaultColor;
				}
			}
		
	}
	void LateUpdate () {
		if(Editors == false)
		{
			// Without TouchDown, ActiveDown stays true while held, like Active.
			if (ActiveDown == true && TouchDown == true)
			{
				ActiveDown = false;

			}
			if (TouchUp == true)
			{
				ActiveUp = false;

			}
		}
	}
}
