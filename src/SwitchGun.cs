/*
 * Keeps one weapon object active at a time by index, places the reload button according to the
 * chosen index, and shortly after start deactivates every weapon before re-enabling the selected
 * one.
 */
using UnityEngine;
using System.Collections;

public class SwitchGun : MonoBehaviour
{
	public TouchBool NextGun, LastGun;
	public int maxSelect = 2, selectedWeapon;
	public GameObject[] activeWeapon, weapons, PrebabsGun;
	public GUITexture Reload;
	public bool SelectOW, ActiveGameObject;
	public float TimerSelectOW = 2;
	
	public void SwitchUpdates(int gun)
	{
		selectedWeapon = gun;
		
		// Indices 0 and 1 move the Reload texture off-screen, and any other index brings it back
		// into view.
		if(selectedWeapon == 0 || selectedWeapon == 1)
			Reload.gameObject.transform.position = new Vector3(10.5f,10.5f,10);
		else
			Reload.gameObject.transform.position = new Vector3(0.5f,0.5f,0);
			
		SelectWeapon(selectedWeapon);  
	}
	
	void OnEnable()
	{
		SelectWeapon(selectedWeapon);
	}
	
    public void SelectWeapon(int index)
    {
        // Only activeWeapon[index] stays active. An index outside the array deactivates every
        // entry.
        for (int i = 0; i < activeWeapon.Length; i++)
        {
            if (i != index)
                activeWeapon[i].gameObject.SetActive(false);
            else
                activeWeapon[i].gameObject.SetActive(true);
        }
    }

    void Start()
    {
        StartCoroutine(StartSaveInfo());
    }
    
    public void WeaponDeactive()
    {
    	// This goes through weapons, not activeWeapon. The selected entry of activeWeapon is
    	// re-enabled right after.
    	for (int i = 0; i < weapons.Length; i++)
            weapons[i].SetActive(false);
             
        SelectWeapon(selectedWeapon);
    }
    
    //Очень важная строка! Позволяет сначала загрузить данные и потом позволяет 
    //деактивировать компоненты. Магия!
    IEnumerator StartSaveInfo()
   	{
		// Weapons stay active for 0.2 s, so their Start methods run before they are deactivated.
		yield return new WaitForSeconds (.2f);
		
		WeaponDeactive();
		
    }
}
