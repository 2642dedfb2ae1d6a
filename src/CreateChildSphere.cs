/*
 * On a fresh start there is a 40% chance that the prefab is spawned at a random point three units
 * away and parented here. The static constructor registers this class's function types with
 * DelegateSupport.
 */
using UnityEngine;

public class CreateChildSphere : MonoBehaviour
{
    public Transform prefab;

    static CreateChildSphere()
    {
        DelegateSupport.RegisterFunctionType<CreateChildSphere, string>();
        DelegateSupport.RegisterFunctionType<CreateChildSphere, bool>();
        DelegateSupport.RegisterFunctionType<CreateChildSphere, Transform>();
    }

    void Start()
    {
        if (LevelSerializer.IsDeserializing)
        {
            return;
        }
        if (Random.value < 0.4)
        {
            Transform obj = Instantiate(prefab, transform.position + Random.onUnitSphere * 3.0f, Quaternion.identity) as Transform;
            obj.parent = this.transform;
        }
    }
}
