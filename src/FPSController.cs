/*
 * Tracks player health in height, which starts at 100. ApplyDamage plays a sound if sound is
 * enabled and starts a delayed hit flash. At zero health or below, it spawns the dead object at
 * the camera and moves the player and GUI away, and Spawn later restores them. Update fades the
 * flash value and handles the F6 save and F9 load keys, while OnGUI draws health and the flash.
 */
using UnityEngine;
using System.Collections;

public class FPSController : MonoBehaviour {
    
    public Texture hitCrosshairTexture;
    public AudioClip DamageSound;
	public GameObject dead;
    public Camera MainCamera;
    public SwitchGun SwitchGun;
	private float alphaHit = 0f;
    public float time = 0f;
    public Transform GUIController;
    public iGUICode_OnlyBegin IGUI;
    public Transform Joystick;
    /// <summary>
    /// Guards against spawning more than one dead object before Spawn resets it.
    /// </summary>
    private bool DeadCamera = false;
    private Transform MyTransform;
    public int height = 100;

	// Use this for initialization
	void Start () {
        MyTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
  
	    if(Input.GetKeyDown(KeyCode.F6))
	    {
	        LevelSerializer.SerializeLevelToFile("test", "C:/IxvovexBox2/Saves");
            print("SaveGame");
	    }
        
        if (Input.GetKeyDown(KeyCode.F9))
	    {
	        LevelSerializer.LoadObjectTreeFromFile("C:/IxvovexBox2/Saves/2.tb2m");
	    }
        
        if (time > 0)
        {
            // Halving deltaTime makes the flash fade from 1 to 0 over two seconds.
            time -= Time.deltaTime / 2;
        }
        alphaHit = time;
	}

	IEnumerator HitSee () 
	{
        yield return new WaitForSeconds(0.1f);
        time = 1f;
	}
	
	public void ApplyDamage (float damage) 
	{        
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            audio.clip = DamageSound;
            audio.Play();
        }
        StartCoroutine(HitSee());
        // Damage is floored, so 9.7 removes 9 points.
        height -= Mathf.FloorToInt(damage);
        if (height <= 0 && !DeadCamera)
	    {
            Instantiate(dead, MainCamera.transform.position, MainCamera.transform.rotation);
            dead.SendMessage("SetInfo", gameObject, SendMessageOptions.DontRequireReceiver);
            MyTransform.position = new Vector3(0f, -1000f, 0f);
            GUIController.position = new Vector3(0f, - 1000f, 0f);
            DeadCamera = true;

        }
    }


    public void Spawn()
    {
        height = 100;
        GUIController.position = new Vector3(0f, 0f, 0f);
        Joystick.position = new Vector3(0f, 0f, 0f);
        SwitchGun.WeaponDeactive();
        DeadCamera = false;
    }


	void OnGUI() 
	{
	    if (!IGUI.root1.enabled)
	    {
            // The health label shows only while root1 is disabled.
            GUI.Label(new Rect(0, Screen.height - 30, 100f, 30f), "" + height);
	        
	    }
        GUI.skin.label.fontSize = 25;
		if (time > 0) 
		{
			// Alpha follows time, so the overlay fades out as time drops.
			GUI.color = new Color(1f, 1f, 1f, alphaHit);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), hitCrosshairTexture);
		}
	}
}
