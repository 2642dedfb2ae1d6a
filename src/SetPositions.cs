/*
 * Lets the user reposition and resize a GUITexture by touch and keeps its layout in PlayerPrefs.
 * In Set mode, one finger dragged on the texture moves it after the pointer, limited to one axis
 * by Option, and a second finger spreading or pinching changes its size. SavePos stores the result
 * under keys built from the object's name. In Get mode the component loads those values into the
 * texture at Start and removes itself a second later.
 */
using UnityEngine;

[AddComponentMenu("iGUI/ScriptExtras/iGUIButtonSetPosition")]
public class SetPositions : MonoBehaviour {	
	public enum Options { Free, Height, Width }
	public enum Function{ Get, Set }
	
	public Options Option;
    public Function WhatDo;
    
    public float centerX = 100;
    public float centerY = 25;
   
   	private  float x ;
	private  float y ;
	private  float  width;
	private  float height;
	
	private Rect RectSet;
	private bool TouchGUI ;
	private float DistanceTwoFingersBegun ;
	private float DistanceTwoFingersMoved ;
	void Start () 
	{		
		if(WhatDo == Function.Get)
		{
			// The delayed Destroy removes only this component, after 1 s; GetPos still runs at
			// once.
			Destroy(this,1f);
			GetPos();
		}
	}
	void Update () 
	{
		
//		---  With two hands you can change the size of the interface:------
		if (Input.touchCount > 0 )
		{
			Touch touch1 = Input.GetTouch(0) ;
			
           // Only the first touch is tested against the texture; the second finger may land
           // anywhere.
           if (guiTexture.HitTest(touch1.position))
            {
              
               if(Input.touchCount == 1)
               {
               		if ( Input.GetTouch(0).phase == TouchPhase.Moved)
					{	
						// Dragging starts only from a single moving finger in Set mode and stays
						// on until no touch remains.
						if (WhatDo == Function.Set){ TouchGUI = true; }					
					}
				}
				else if(Input.touchCount == 2)
				{
					if(Input.GetTouch(1).phase == TouchPhase.Began)
                	{
                		DistanceTwoFingersBegun = Vector3.Distance(Input.GetTouch(1).position,touch1.position);
                		
                	}
                	if(Input.GetTouch(1).phase == TouchPhase.Moved)
                	{
                		// The step is the change in finger distance since the second finger
                		// landed, divided by 100, and it is added on every Moved frame, so it
                		// accumulates. With fingers 200 px further apart, each frame adds 2 px to
                		// width and height, clamped to 10 to 300.
                		DistanceTwoFingersMoved = (Vector3.Distance(Input.GetTouch(1).position,touch1.position)- DistanceTwoFingersBegun) /100;
           				transform.guiTexture.pixelInset = new Rect(transform.guiTexture.pixelInset.x,
							transform.guiTexture.pixelInset.y,
							Mathf.Clamp (transform.guiTexture.pixelInset.width + DistanceTwoFingersMoved,10,300),
							Mathf.Clamp (transform.guiTexture.pixelInset.height + DistanceTwoFingersMoved,10,300));
                	}
				}
				
				
				        
            }
        }
        else
        {
        	TouchGUI = false;
        }
        
 //		---  Now you can move  the interface: -----
        if(TouchGUI == true && WhatDo == Function.Set )
        {
			// pixelInset is relative to the texture's transform, so subtracting half the screen
			// tracks the pointer when that transform sits at viewport (0.5, 0.5). For example, a
			// pointer at (800, 450) on a 1600×900 screen gives inset x = 0, y = 0.
			Vector3 mousePosition = Input.mousePosition;
	        if( Option == Options.Free)
			{        
					transform.guiTexture.pixelInset = new Rect(mousePosition.x - Screen.width/2 , 
							mousePosition.y - Screen.height/2, 
							transform.guiTexture.pixelInset.width, 
							transform.guiTexture.pixelInset.height);
			}
			else if(Option == Options.Height)
			{
					// Height keeps y and follows the pointer only along x; the last branch, Width,
					// does the reverse.
					transform.guiTexture.pixelInset = new Rect(mousePosition.x - Screen.width/2 , 
							transform.guiTexture.pixelInset.y, 
							transform.guiTexture.pixelInset.width, 
							transform.guiTexture.pixelInset.height);
			}
			else
			{
					transform.guiTexture.pixelInset = new Rect(transform.guiTexture.pixelInset.x, 
								mousePosition.y - Screen.height/2, 
								transform.guiTexture.pixelInset.width, 
								transform.guiTexture.pixelInset.height);
			}
        }
    }
//	------------------------------------------
//      With this function you can get the position that you have setted and that you have saved: 
	void GetPos(){
		// Objects with the same name share saved values; the texture's current inset is the
		// fallback when nothing is stored.
		x = PlayerPrefs.GetFloat( transform.name + "SetPositionX",  transform.guiTexture.pixelInset.x);
		y = PlayerPrefs.GetFloat( transform.name + "SetPositionY",  transform.guiTexture.pixelInset.y);
		width = PlayerPrefs.GetFloat( transform.name + "SetPositionWidth",  transform.guiTexture.pixelInset.width);
		height = PlayerPrefs.GetFloat( transform.name + "SetPositionHeight",  transform.guiTexture.pixelInset.height);
		
		RectSet = new Rect (x ,  y , width , height );
		transform.guiTexture.pixelInset = RectSet;
	}
	public void SavePos(){
		// Writes the four keys GetPos reads, to be picked up at a later Start in Get mode.
		PlayerPrefs.SetFloat( transform.name + "SetPositionX",  transform.guiTexture.pixelInset.x);
		PlayerPrefs.SetFloat( transform.name + "SetPositionY",  transform.guiTexture.pixelInset.y);
		PlayerPrefs.SetFloat( transform.name + "SetPositionWidth",  transform.guiTexture.pixelInset.width);
		PlayerPrefs.SetFloat( transform.name + "SetPositionHeight",  transform.guiTexture.pixelInset.height);
	}
}
