using UnityEngine;

/// <summary>
/// Has no behaviour; every method is empty.
/// </summary>
public class IsDeserializing : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
