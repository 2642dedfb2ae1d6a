/*
 * Runs one touch-controlled gun in one of four modes chosen by TypeOfGun. Update reads the fire,
 * aim and reload buttons, then calls the matching Fire method or the Reload coroutine. The three
 * hitscan modes cast rays from the centre of PlayerCamera, send ApplyDamage, push rigidbodies and
 * spawn effects through ShowHits, while the launcher spawns a rocket body. All modes share the
 * nextFireTime cooldown, the isReloading flag and the round counters that Reload refills. The
 * sniper toggle changes field of view and look sensitivity, and OnDisable undoes it when the gun
 * is switched away.
 */
using UnityEngine;
using System.Collections;
using iGUI;

public class Pistol : MonoBehaviour
{
	public enum ModeGun{Pistol, Machinegun, Shotgun, Launcher};
	
	public ModeGun TypeOfGun;
	
	public VCButtonGuiTexture FireButton, ReloadButton, Aim;
	
    public Camera PlayerCamera;
    public iGUICode_OnlyBegin IGUI;
    public float damage = 8.0f;
    public float impactForce = 50f;
 
    public float fireRate = 0.5f;
    /// <summary>
    /// Live round count in the clip: each shot decrements it, Reload refills it and OnGUI shows it.
    /// </summary>
    public int bulletsPerClip = 50;
 
    /// <summary>
    /// Reserve of spare rounds, drawn down round by round in Reload rather than clip by clip.
    /// </summary>
    public int numberOfClips = 999;
    public float reloadTime = 1.0f;
 
    public int pelletsPerShot = 10;
 
    /// <summary>
    /// Half-width in screen pixels of the square that pellet rays are scattered over.
    /// </summary>
    public int radiusShotShotgun = 50;
 
    public bool sniperAim;
    public Camera sniperCamera;
    public GUITexture sniperAimTexture;
    public int sniperZoom = 16;
    public GameObject PointCam;
 
    public string FireAnim = "Fire", ReloadAnim = "Reload";
    public bool EnabledParticle = true;
 
    public AudioClip FireSound, ReloadSound;
    public AudioSource SourceSound;

    public GameObject GroundParticle;
    public GameObject ImpactParticle;
    public bool Sniper;
    
    /// <summary>
    /// Earliest time the next shot may fire; each shot advances it by fireRate.
    /// </summary>
    private float nextFireTime;
    private bool isReloading;
    /// <summary>
    /// Clip capacity, copied from bulletsPerClip in Start; Reload fills up to this value.
    /// </summary>
    private int bulletsLeft;
    /// <summary>
    /// Holds 1 when sound is enabled; every PlayOneShot is gated on it.
    /// </summary>
    private int SoundPrefab;
    private bool sniperTextureZoomEnabled = false;
    private TouchLook Look;
    
    public LayerMask Mask;
    public Rigidbody RocketLauncher;
    public Transform MuzzlePoint;
    
    void Start()
    {
        Look = PlayerCamera.GetComponent<TouchLook>();
        bulletsLeft = bulletsPerClip;
        SoundPrefab = PlayerPrefs.GetInt("Sound", 1);
        // Hit effects default to on when the preference has never been saved.
        EnabledParticle = PlayerPrefs.GetInt("BulletParticle", 1) == 1;
    }
    
    void OnEnable()
	{
		if(sniperAim)
		{
			// GUITexture positions are in viewport units, so 0.5, 0.5 puts the aim button in view;
			// OnDisable moves it out to 10.5.
			Aim.gameObject.transform.position = new Vector3(0.5f,0.5f,0);
		} 
	}
 
    void Update()
    {
    	// Pistol, shotgun and launcher fire once per tap, while the machinegun keeps firing as
    	// long as the button is held.
    	if(TypeOfGun == ModeGun.Pistol && FireButton.PressBeganThisFrame)
    	{
    		FirePistol();
    	}
    	
    	if(TypeOfGun == ModeGun.Machinegun && FireButton.Pressed)
    	{
    		FireMachinegun();
    	}
    	
    	if(TypeOfGun == ModeGun.Shotgun && FireButton.PressBeganThisFrame)
    	{
    		FireShotgun();
    	}
    	
    	if(TypeOfGun == ModeGun.Launcher && FireButton.PressBeganThisFrame)
    	{
    		FireLauncher();
    	}
    	 
    	if(sniperAim && Aim.PressBeganThisFrame)
		{      
			// Zoom state is read from the exact field of view: 70 means unzoomed. Any other value,
			// including a camera that starts at another field of view, takes the unzoom branch.
			if(PlayerCamera.fieldOfView == 70)
			{
				sniperCamera.transform.position = new Vector3(0,0,50);
				
				PlayerCamera.fieldOfView = sniperZoom;
				// Dividing by 3 here and multiplying by 3 on unzoom, or in OnDisable, returns
				// sensitivity to its old value.
				Look.sensitivityX = Look.sensitivityX / 3;
				Look.sensitivityY = Look.sensitivityY / 3;
				sniperAimTexture.enabled = true;
			}
			else
			{
				sniperAimTexture.enabled = false;
				sniperCamera.transform.position = PointCam.transform.position;
				
				Look.sensitivityX = Look.sensitivityX * 3;
				Look.sensitivityY = Look.sensitivityY * 3;
				PlayerCamera.fieldOfView = 70;
	        }
        }
               
        if(ReloadButton.PressBeganThisFrame)
        	StartCoroutine(Reload());
    }
    
    void FirePistol()
    {
        if(!isReloading)
     	{
	        if (bulletsPerClip == 0)
	        {
	            StartCoroutine(Reload());
	            return;
	        }
         
	        // Resets a stale cooldown so idle time can't bank several shots. With fireRate 0.5,
	        // nextFireTime 1.0 and Time.time 3.0: 2.5 > 1.0, so nextFireTime becomes about 2.98,
	        // the shot fires, and the next shot waits until about 3.48.
	        if (Time.time - fireRate > nextFireTime)
				nextFireTime = Time.time - Time.deltaTime;
	        if (nextFireTime < Time.time)
	        {
	        	// Stopping the fire clip first makes a rapid second shot restart the animation
	        	// from the start.
	        	if(animation.isPlaying)
	            animation.Stop(FireAnim);
	            
	            animation.Play(FireAnim);
	            
	            if(SoundPrefab == 1)
					SourceSound.PlayOneShot(FireSound);
					
	            bulletsPerClip--;
	            nextFireTime += fireRate;
	 
	            RaycastHit hit;
	            Ray ray = PlayerCamera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
	            if (Physics.Raycast(ray, out hit, Mathf.Infinity, Mask))
	            {
	                // Only objects not tagged Player take damage. DontRequireReceiver lets the ray
	                // hit scenery that has no ApplyDamage handler.
	                if (!hit.transform.CompareTag("Player"))
	                    hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
	                if (hit.rigidbody)
	                    hit.rigidbody.AddForce(transform.forward * impactForce, ForceMode.Impulse);
	                
	            }  
	            // Runs even when the raycast missed. The hit then has a null transform, so
	            // ShowHits spawns nothing.
	            ShowHits(hit);
	        }
        }
    }
    
    void FireMachinegun()
    {
        if(!isReloading)
     	{
	        if (bulletsPerClip == 0)
	        {
	            StartCoroutine(Reload());
	            return;
	        }
         
	        if (Time.time - fireRate > nextFireTime)
				nextFireTime = Time.time - Time.deltaTime;
	        if (nextFireTime < Time.time)
	        {
	        	if(animation.isPlaying)
	            animation.Stop(FireAnim);
	            
	            animation.Play(FireAnim);
	            
	            if(SoundPrefab == 1)
					SourceSound.PlayOneShot(FireSound);
					
	            bulletsPerClip--;
	            nextFireTime += fireRate;
	 
	            RaycastHit hit;
	            Ray ray = PlayerCamera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
	            if (Physics.Raycast(ray, out hit, Mathf.Infinity, Mask))
	            {
	                if (!hit.transform.CompareTag("Player"))
	                    hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
	                if (hit.rigidbody)
	                    hit.rigidbody.AddForce(transform.forward * impactForce, ForceMode.Impulse);
	            }  
	            ShowHits(hit);
	        }
        }
    }
    
    void FireShotgun()
    {
        if(!isReloading)
     	{
	        if (bulletsPerClip == 0)
	        {
	            StartCoroutine(Reload());
	            return;
	        }
         
	        if (Time.time - fireRate > nextFireTime)
				nextFireTime = Time.time - Time.deltaTime;
	        if (nextFireTime < Time.time)
	        {
	        	if(animation.isPlaying)
	            animation.Stop(FireAnim);
	            
	            animation.Play(FireAnim);
	            
	            if(SoundPrefab == 1)
					SourceSound.PlayOneShot(FireSound);
					
	            // A shot takes one round however many pellets it fires.
	            bulletsPerClip--;
	            nextFireTime += fireRate;
	 
	            for (int i=0; i<pelletsPerShot; i++)
				{
					RaycastHit hit;
					// Random.Range with ints excludes the upper bound, so with radius 50 each
					// offset falls in -50..49 pixels around the centre.
					Ray ray = PlayerCamera.ScreenPointToRay(new Vector3(Screen.width / 2 + Random.Range(-radiusShotShotgun, radiusShotShotgun), Screen.height / 2 + Random.Range(-radiusShotShotgun, radiusShotShotgun), 0));
		            if (Physics.Raycast(ray, out hit, Mathf.Infinity, Mask))
		            {
		                if (!hit.transform.CompareTag("Player"))
		                    hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
		                if (hit.rigidbody)
		                    hit.rigidbody.AddForce(transform.forward * impactForce, ForceMode.Impulse);
		            }  
		            ShowHits(hit);
		        }
	        }
        }
    }
    
    void FireLauncher()
    {
        if(!isReloading)
     	{
	        if (bulletsPerClip == 0)
	        {
	            StartCoroutine(Reload());
	            return;
	        }
         
	        if (Time.time - fireRate > nextFireTime)
				nextFireTime = Time.time - Time.deltaTime;
	        if (nextFireTime < Time.time)
	        {
	        	if(animation.isPlaying)
	            animation.Stop(FireAnim);
	            
	            animation.Play(FireAnim);
	            
	            if(SoundPrefab == 1)
					SourceSound.PlayOneShot(FireSound);
					
	            bulletsPerClip--;
	            nextFireTime += fireRate;
	            
	            // The rocket takes its rotation from the parent, not from MuzzlePoint.
	            Instantiate(RocketLauncher, MuzzlePoint.position, transform.parent.rotation);
	        }
        // Called on every launcher attempt that isn't blocked by a reload, including cooldown
        // frames. Reload returns at once when the clip is full, so in practice this refills after
        // each shot.
        StartCoroutine(Reload());
        }
    }
    
    void ShowHits(RaycastHit hit)
    {
        // Both prefabs are placed 0.1 units off the surface along its normal. Ground effects point
        // their forward axis along the normal and other effects point their up axis.
        if(EnabledParticle && hit.transform != null)
        {
	        switch(hit.transform.tag)
	        {
		        case "ground":
					Instantiate(GroundParticle, hit.point + .1f * hit.normal, Quaternion.FromToRotation(Vector3.forward, hit.normal));
		        break;
		        default:
		        	Instantiate(ImpactParticle, hit.point + .1f * hit.normal, Quaternion.FromToRotation(Vector3.up, hit.normal));
				break;
            }
        }
    }
    
    void OnGUI()
    {
        // Ammo is drawn as current/reserve, for example 20/969, and only while the root1 GUI panel
        // is disabled.
        if (!IGUI.root1.enabled)
            GUI.Label(new Rect(Screen.width - 80, Screen.height - 30, 100, 30), bulletsPerClip + "/" + numberOfClips);
    }
    
    void OnDisable()
    {
    	SourceSound.Stop();
        // Clears the flag in case the Reload coroutine is cut short when the object deactivates.
        // Otherwise a later reload or shot would stay blocked.
        isReloading = false;
		if(sniperAim)
		{
			Aim.gameObject.transform.position = new Vector3(10.5f,10.5f,10);
			// Only undoes zoom when it is active, so sensitivity is multiplied back exactly once.
			if(PlayerCamera.fieldOfView == sniperZoom)
			{
				sniperAimTexture.enabled = false;
				sniperTextureZoomEnabled = false;
				sniperCamera.transform.position = PointCam.transform.position;
				PlayerCamera.fieldOfView = 70;
				
				Look.sensitivityY = Look.sensitivityY * 3;
				Look.sensitivityX = Look.sensitivityX * 3;
	        }
		}
    }
 
    IEnumerator Reload()
    {
        // Exits when the clip is already at capacity or a reload is under way. With no reserve
        // left, it just clears the flag.
        if (bulletsPerClip >= bulletsLeft)
            yield break;
        if (isReloading)
            yield break;
        if (numberOfClips > 0)
        {
            isReloading = true;
        
        	if(Sniper)
        	{
				// The sniper variant plays two clips 0.8 s apart, and the full reloadTime wait
				// still follows.
				animation.Play("Reload_1_3");
				yield return new WaitForSeconds(0.8f);
				animation.Play("Reload_3_3");
			}
			else
			{
				animation.Play(ReloadAnim);
			}
            
            if(SoundPrefab == 1)
				SourceSound.PlayOneShot(ReloadSound);
				
            yield return new WaitForSeconds(reloadTime);
            // Fills the gap from the reserve. With capacity 50, 20 loaded and 999 spare, 30 are
            // moved, leaving 50/969; with only 10 spare, 10 are moved, giving 30/0.
            int taken = Mathf.Min(bulletsLeft - bulletsPerClip, numberOfClips);
            numberOfClips -= taken;
            bulletsPerClip += taken;
        }
 
        isReloading = false;
    }
}
