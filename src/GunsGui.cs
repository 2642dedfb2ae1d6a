/*
 * Slides a weapon-selection panel in and out and forwards weapon button presses to SwitchGun.
 * OpenClose is 1 while closed or opening and 2 while open or closing, and EnableKeys gives the
 * direction of travel. Pressing Guns when closed shows every weapon button and slides the panel
 * toward OpenVector. Pressing it when open slides the panel toward CloseVector, and the buttons
 * are hidden only once it arrives.
 */
using UnityEngine;

public class GunsGui : MonoBehaviour {
	public GameObject GunsGameObject;
	public VCButtonGuiTexture Guns;
	public VCButtonGuiTexture GravityGun;
	public VCButtonGuiTexture FunctionGun;
	public VCButtonGuiTexture Deagle;
	public VCButtonGuiTexture MP5A4;
	public VCButtonGuiTexture M87T;
	public VCButtonGuiTexture SWT25;
	public VCButtonGuiTexture BlaserR93;
	public VCButtonGuiTexture RPGS;
	public SwitchGun Switchs;
	public bool EnableKeys;
	public Vector3 OpenVector = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 CloseVector = new Vector3(-0.665f, 0.0f, 0.0f);
	public int OpenClose = 1;
	
	void Start () 
	{
	
	}
	void Update () 
	{
		if( Guns.PressBeganThisFrame)
		{
			if(OpenClose == 1)
			{
				GravityGun.guiTexture.enabled = true;
				FunctionGun.guiTexture.enabled = true;
				Deagle.guiTexture.enabled = true;
				MP5A4.guiTexture.enabled = true;
				M87T.guiTexture.enabled = true;
				SWT25.guiTexture.enabled = true;
				BlaserR93.guiTexture.enabled = true;
				RPGS.guiTexture.enabled = true;
				
				EnableKeys = true;
			}
			else
			{
				EnableKeys = false;
			}
		}
		
		if(EnableKeys == true)
		{
			if(OpenClose == 1)
			{
				// Lerp by deltaTime*10 covers a fixed share of the remaining distance each frame,
				// about 17% at 60 fps. The == test relies on Vector3's approximate equality to end
				// the slide.
				GunsGameObject.transform.position = Vector3.Lerp( GunsGameObject.transform.position, OpenVector, Time.deltaTime*10);
				
				if(GunsGameObject.transform.position == OpenVector)
				{
					OpenClose = 2;
				}
			}
		}
		else
		{
			if(OpenClose == 2)
			{
				
				GunsGameObject.transform.position = Vector3.Lerp( GunsGameObject.transform.position, CloseVector, Time.deltaTime*10);
				if(GunsGameObject.transform.position == CloseVector)
				{
					GravityGun.guiTexture.enabled = false;
					FunctionGun.guiTexture.enabled = false;
					Deagle.guiTexture.enabled = false;
					MP5A4.guiTexture.enabled = false;
					M87T.guiTexture.enabled = false;
					SWT25.guiTexture.enabled = false;
					BlaserR93.guiTexture.enabled = false;
					RPGS.guiTexture.enabled = false;
					
					OpenClose = 1;
				}
			}
		}
		
		// Indexes 0 to 7 follow the field order of the weapon buttons and are checked every frame
		// whatever OpenClose holds.
		if(GravityGun.PressBeganThisFrame)
		{
			Switchs.SwitchUpdates(0);
		}
		if(FunctionGun.PressBeganThisFrame)
		{
			Switchs.SwitchUpdates(1);
		}
		if(Deagle.PressBeganThisFrame)
		{
			Switchs.SwitchUpdates(2);
		}
		if(MP5A4.PressBeganThisFrame)
		{
			Switchs.SwitchUpdates(3);
		}
		if(M87T.PressBeganThisFrame)
		{
			Switchs.SwitchUpdates(4);
		}
		if(SWT25.PressBeganThisFrame)
		{
			Switchs.SwitchUpdates(5);
		}
		if(BlaserR93.PressBeganThisFrame)
		{
			Switchs.SwitchUpdates(6);
		}
		if(RPGS.PressBeganThisFrame)
		{
			Switchs.SwitchUpdates(7);
		}
	}
}
