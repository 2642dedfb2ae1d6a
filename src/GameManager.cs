/*
 * Applies saved sound and anti-aliasing settings at start and shows the device model. It also
 * handles pause and screenshots: the pause button or Escape opens the root menu with time frozen
 * and camera look off, Escape closes it again, and F12 saves a PNG of the screen.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {		
	public VCButtonGuiTexture Button;	
	public iGUICode_OnlyBegin IGUI;
	public TouchLook MainCam;
	public TextMesh NamePhone;
	public AudioClip FotoSound;
	public AudioSource SourceSound;
	
	void Start () 
	{
		// The "Sound" key defaults to 1 (on); a stored 0 mutes all audio through the global
		// listener volume.
		if(PlayerPrefs.GetInt("Sound",1) == 0)
		{
			AudioListener.volume = 0;
		}
		
		if(PlayerPrefs.GetInt("AntiAliasing",0) == 1)
		{
			QualitySettings.antiAliasing = 2;
		}
		
			NamePhone.text = SystemInfo.deviceModel;
	}
	
	void Update () 
	{
		// This button only opens the menu, showing Box rather than PauseContainer; closing goes
		// through Escape.
		if( Button.PressBeganThisFrame)
		{
			if(IGUI.root1.enabled == false)
			{
				Time.timeScale = 0;
				IGUI.root1.enabled=true;
				MainCam.EnabledLook = false;
				IGUI.Box.enabled = true;
				IGUI.PauseContainer.enabled = false;
			}
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
            if (IGUI.root1.enabled == true)
            {
            	Time.timeScale = 1;
				IGUI.Box.enabled=false;
				IGUI.PauseContainer.enabled=false;
				IGUI.root1.enabled=false;
				MainCam.EnabledLook = true;
            }
            else if(IGUI.root1.enabled == false)
			{
				Time.timeScale = 0;
				IGUI.root1.enabled=true;
				MainCam.EnabledLook = false;
				IGUI.PauseContainer.enabled = true;
				IGUI.Box.enabled = false;
			}
        }
        
		if (Input.GetKeyDown(KeyCode.F12))
		{
           StartCoroutine (CreateScreenShot());
        }
		
	}
	IEnumerator CreateScreenShot(){
	    	
		// The day.month.year_hour.minute.second stamp keeps file names free of slashes and colons.
		string Data = System.DateTime.Now.ToString("dd.MM.yy_HH.mm.ss");
		int width = Screen.width;
		int height = Screen.height;

		// ReadPixels needs the finished frame, so the read waits for the end of the frame.
		yield return new WaitForEndOfFrame();
		Texture2D newTex = new Texture2D(width, height, TextureFormat.RGB24, false);
		newTex.ReadPixels (new Rect(0, 0, width, height), 0, 0);
		newTex.Apply();
		
		byte[] bytes = newTex.EncodeToPNG();
		Destroy(newTex);
		
		// The Screenshots folder under IGUI.pathEditor must already exist, since WriteAllBytes
		// does not create directories.
		System.IO.File.WriteAllBytes(
			IGUI.pathEditor + "Screenshots/Screenshots_" + Data + ".png", bytes);
		SourceSound.PlayOneShot(FotoSound);
	} 
}
