/*
 * Debug keys: F6 saves the level as "test" in a fixed saves folder, F9 loads "test.tb2" from that
 * folder, and A spawns obj at the origin.
 */
using UnityEngine;

public class Test2 : MonoBehaviour
{
	public GameObject obj;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (Input.GetKeyDown(KeyCode.F6))
        {
            LevelSerializer.SerializeLevelToFile("test", "C:/IxvovexBox2/Saves");
            print("SaveGame");
        }
        if (Input.GetKeyDown(KeyCode.F9))
        {
            LevelSerializer.LoadSavedLevelFromFile("test.tb2", "C:/IxvovexBox2/Saves");
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            Instantiate(obj, Vector3.zero, Quaternion.identity);
        }
	}
}
