/*
 * Each frame, places this object midway between two balls and faces it along the line joining
 * them, turned 90 degrees about world up.
 */
using UnityEngine;

public class CentreAndPointMe : MonoBehaviour
{
    public Transform ball1;
    public Transform ball2;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 v1 = ball1.position - ball2.position;
        transform.position = ball2.position + 0.5f * v1;
        Vector3 upVector = Vector3.up;
        // For example, with ball1 on +X of ball2, the object faces -Z.
        Vector3 newVector = Quaternion.AngleAxis(90.0f, upVector) * v1;
        transform.rotation = Quaternion.LookRotation(newVector, upVector);
    }
}
