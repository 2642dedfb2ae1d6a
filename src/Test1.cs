using UnityEngine;

/// <summary>
/// Only holds sample fields; its methods are empty.
/// </summary>
public class Test1 : MonoBehaviour
{
    public GameObject g;
    public int i = 1;
    public float f=1.02f;
	// Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
