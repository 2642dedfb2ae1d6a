/*
 * Gives a component a ScriptableObject holding a random float. The object is created on a fresh
 * start and left alone while LevelSerializer is restoring a level.
 */
using UnityEngine;

[AddComponentMenu("Storage/Tests/AdditionalData")]
public class AdditionalData : ScriptableObject
{
    public float value = UnityEngine.Random.value;
}

[AddComponentMenu("Storage/Tests/Additional Data Storage")]

public class AdditionalDataStorage : MonoBehaviour
{
    public AdditionalData data;
    void Start()
    {
        if (LevelSerializer.IsDeserializing)
        {
            return;
        }
        if (data == null)
        {
            data = ScriptableObject.CreateInstance<AdditionalData>();
        }
    }
}
