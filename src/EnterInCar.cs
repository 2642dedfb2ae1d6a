/*
 * Switches the player between walking and driving a vehicle. A trigger collider tracks whether the
 * "Player"-tagged object is inside. While it is, a press of the enter/exit button either hides the
 * player and its on-screen controls and turns on the car camera, its audio listener and the
 * vehicle script's input, or reverses all of that. InCar decides which way the next press goes.
 * Both trigger handlers and Update use the button texture and the tagged objects that Start looks
 * up.
 */
using UnityEngine;

[RequireComponent(typeof (Camera))]
[AddComponentMenu("Scripts/EnterInCar")]

public class EnterInCar : MonoBehaviour {
	public Camera CarCam;
	public VehicleBehaviourScripts CarScript;
	private bool InCar = false;
	private AudioListener AudioListen;
	private GUITexture EnterOuputCar;
	public  VCButtonBase EnterOuputCarBool;
	private GameObject Player;
	private GameObject Buttons,ButtonsPlayer;
	private bool InTrigger = false;
	private iGUICode_OnlyBegin IGUI;

	void OnTriggerEnter (Collider other) 
	{
		if(other.CompareTag ("Player"))
		{
			InTrigger = true;
			// GUITexture positions are in viewport units: (0.5, 0.5) puts the enter/exit button at
			// screen centre, and the exit handler parks it at y = -5, below the screen.
			EnterOuputCar.transform.position = new Vector3(0.5f,0.5f,0);
		} 
	} 
	
	void OnTriggerExit (Collider other) 
	{
		if(other.CompareTag ("Player"))
		{
			InTrigger = false;
			EnterOuputCar.transform.position = new Vector3(0.5f,-5f,0);
		} 
	} 
   
	void Start () {
		GameObject IGUIs = GameObject.FindGameObjectWithTag("IGUI");
		IGUI = IGUIs.GetComponent<iGUICode_OnlyBegin>();
		Player = GameObject.FindGameObjectWithTag ("Player");

		//		Get Buttons:
		Buttons = GameObject.FindGameObjectWithTag ("GUIVehicles");
		ButtonsPlayer = GameObject.FindGameObjectWithTag ("GUIController");
		EnterOuputCar = Buttons.transform.FindChild ("EnterOuputCar").guiTexture;
		EnterOuputCarBool = EnterOuputCar.GetComponent < VCButtonBase > ();
		
		
			// The car camera's listener starts off and is switched on only while driving.
			AudioListen = CarCam.GetComponent< AudioListener >();
			AudioListen.enabled = false;
			
	}
	
	void Update () {
	 	 if(InTrigger == true)
	 	 {
				// Enter in Car!:
				
				if(EnterOuputCarBool.PressBeganThisFrame){
					if(InCar == false)
					{
						// The player's camera is destroyed rather than disabled, so leaving the
						// car does not bring it back here.
						GameObject MainCameraPlayer = GameObject.FindGameObjectWithTag("Cameras");
							if(MainCameraPlayer != null){
								Destroy(MainCameraPlayer);
							}
						Player.SetActive(false);
						// The player is deactivated and also moved far below the scene; on exit it
						// reappears 2 units above this object.
						Player.transform.position = new Vector3(0,-500,0);
							if(CarScript){					
								CarScript.queryUserInput= true;
							}
							ButtonsPlayer.SetActive(false);
							// Vehicle buttons sit at y = 0 while driving and at y = 5.5 (off
							// screen) on foot.
							Buttons.transform.position = new Vector3(0,0,0);
							EnterOuputCar.transform.position = new Vector3(0.5f,0.5f,0);
						//Transform Cameras:
						CarCam.enabled=true;
						AudioListen.enabled = true;
						
						// The save button is made passive only in the Full version, and is
						// restored on exit.
						if(IGUI.Version == iGUICode_OnlyBegin.TypeGame.Full){
							IGUI.SaveButton.passive=true;
						}
							InCar = true;
						
					}
					else
					{
					    Player.SetActive(true);
					    Player.transform.position = new Vector3(transform.position.x,transform.position.y+2,transform.position.z);
					    if(CarScript)
						{					
							CarScript.queryUserInput= false;
						}
					    ButtonsPlayer.SetActive(true);
					    Buttons.transform.position = new Vector3(0,5.5f,0);
						//Transform Cameras:
						CarCam.enabled=false;
						AudioListen.enabled = false;
						if(IGUI.Version == iGUICode_OnlyBegin.TypeGame.Full){
							IGUI.SaveButton.passive=false;
						}
						
							InCar =false;
					}
				}
	}
	}
}
