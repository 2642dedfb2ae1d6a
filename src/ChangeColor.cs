using UnityEngine;

public class ChangeColor : MonoBehaviour
{
    /// <summary>
    /// SerializeThis stores this private colour with the saved level.
    /// </summary>
    [SerializeThis]
    private Color color;

    // Use this for initialization
    void Start()
    {
        color.r = Random.value;
        color.g = Random.value;
        color.b = Random.value;
        color.a = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Each channel grows by up to 0.01 per frame.
        color.r += Random.value / 100.0f;
        color.g += Random.value / 100.0f;
        color.b += Random.value / 100.0f;
           
        this.renderer.material.color = color;

    }
}
