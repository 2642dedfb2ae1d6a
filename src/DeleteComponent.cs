/*
 * On a fresh start, destroys the DeletedComponent on the same object; DeletedComponent is an empty
 * class.
 */
using UnityEngine;

[AddComponentMenu("Storage/Tests/Delete Component")]
public class DeleteComponent : MonoBehaviour
{
    void Start()
    {
        if (!LevelSerializer.IsDeserializing)
        {
            Destroy(this.GetComponent<DeletedComponent>());
        }
    }
}

[AddComponentMenu("Storage/Tests/Deleted Component")]
public class DeletedComponent : MonoBehaviour
{
}
