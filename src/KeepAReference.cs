/*
 * Holds only inspector references to a GameObject and a CreateTexture.
 */
using UnityEngine;

[AddComponentMenu("Storage/Tests/KeepAReference")]
public class KeepAReference : MonoBehaviour
{
    public GameObject reference;
    public CreateTexture createTextureTest;
}
