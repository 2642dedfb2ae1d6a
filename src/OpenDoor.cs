using UnityEngine;

public class OpenDoor : MonoBehaviour
{
    
  // Update is called once per frame
  void Update ()
  {
      if (Input.GetKeyDown(KeyCode.B))
      {
          // B gives a one-off forward push 0.3 units to the right of the pivot, which also turns
          // the body.
          rigidbody.AddForceAtPosition(Vector3.forward * 10.0f, transform.position+new Vector3(0.3f, 0.0f, 0.0f), ForceMode.Impulse); 
      }
  }
}
