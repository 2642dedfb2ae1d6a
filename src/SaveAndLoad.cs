/*
 * Pressing S serializes the level into the data field, and pressing L loads the level from that
 * data.
 */
using UnityEngine;

public class SaveAndLoad : MonoBehaviour
{
    public int[] array;
    public object arrayObject;
    public byte[] data;
    public GameObject theObject;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            // theObject must carry a UniqueIdentifier, or reading Id throws.
            data = LevelSerializer.SerializeLevel(false, theObject.GetComponent<UniqueIdentifier>().Id);
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            LevelSerializer.LoadNow(data, false, false);
        }
    }
}
