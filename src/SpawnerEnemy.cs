using UnityEngine;
using System.Collections;

public class SpawnerEnemy : MonoBehaviour {
	public GameObject[] Enemys = new GameObject[4];
	public int TotalCreateEnemy = 3;
	public GameObject MeshColor;
	
	public int Key;
	public VCButtonBase KeyButton;
	
	private int NumberCreateEnemy = 0;
	private bool switchs = false;
	
	void Start ()
	{
		KeyButton = VCButtonBase.GetInstance( "Key" + Key.ToString() );
		UpdateSpawning();
	}
	/// <summary>
	/// Spawns chain: each CreateEnemy calls this again, so while switched on one enemy appears per
	/// second until TotalCreateEnemy are alive.
	/// </summary>
	void UpdateSpawning()
	{
		if( switchs == true)
		{
			if(NumberCreateEnemy < TotalCreateEnemy)
			{						
				StartCoroutine(CreateEnemy());
			}
			
			MeshColor.renderer.material.color = Color.green;
		}
		else
		{
			MeshColor.renderer.material.color = Color.red;
		}
	}
	IEnumerator CreateEnemy()
	{
			yield return new WaitForSeconds(1);
			
			if(NumberCreateEnemy < TotalCreateEnemy)
			{
				GameObject enemy = Instantiate(Enemys[Random.Range(0,Enemys.Length)], transform.position, Quaternion.identity) as GameObject;
				enemy.SendMessage( "SetSpawner" , true, SendMessageOptions.DontRequireReceiver);
				enemy.SendMessage( "SetSpawnerOBJ" , gameObject, SendMessageOptions.DontRequireReceiver);
				
				NumberCreateEnemy += 1;
				UpdateSpawning();
			}
	}
	
	/// <summary>
	/// Called when a spawned enemy dies; freeing a slot restarts the chain if the spawner is on and
	/// the chain had stopped at the full count (a running chain goes on by itself).
	/// </summary>
	public void KillEnemy()
	{
		NumberCreateEnemy -= 1;			
		if(NumberCreateEnemy == TotalCreateEnemy - 1)
			UpdateSpawning();
	}
	void Update () 
	{	
		if(KeyButton.PressBeganThisFrame)
		{
			switchs = !switchs;
			UpdateSpawning();
		}		
	}
}
