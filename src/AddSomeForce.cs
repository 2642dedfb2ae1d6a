/*
 * Spins the rigidbody randomly once, on its first physics step, and caches one child transform.
 */
using UnityEngine;

public class AddSomeForce : MonoBehaviour
{
    private bool done;
    public Transform aChild;

    void Awake()
    {
        // Element 0 is this object's own Transform.
        aChild = GetComponentsInChildren<Transform>()[1];
    }

    void FixedUpdate()
    {
        if (done)
        {
            return;
        }
        done = true;
        rigidbody.angularVelocity = Random.insideUnitSphere * 10f;
    }
}
