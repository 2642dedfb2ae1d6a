/*
 * Hides the player on start and counts the timer down each frame. When it runs out, it reactivates
 * the player at the Spawn-tagged object's position, re-enables and respawns its controller, and
 * destroys itself.
 */
using UnityEngine;

public class DeadCamera : MonoBehaviour
{
    public float timer = 0f;
	public GameObject player;
    private GameObject spawn;
    public FPSController FpsControl;
	
	// Use this for initialization
	void Start ()
    {
        spawn = GameObject.FindGameObjectWithTag("Spawn");
        player = GameObject.FindGameObjectWithTag("Player");
        FpsControl  = player.GetComponent<FPSController>();
        SetInfo();
	}
	
	// Update is called once per frame
	void Update ()
    {
        timer -= Time.deltaTime;
	    // With the timer left at 0, respawn happens on the first frame.
	    if(timer <= 0)
	    {
	        player.SetActive(true);
	        player.transform.position = spawn.transform.position;
	        FpsControl.enabled = true;
            FpsControl.Spawn();
            Destroy(gameObject);
	    }
	}

    void SetInfo()
    {
        player.SetActive(false);
    }
}
