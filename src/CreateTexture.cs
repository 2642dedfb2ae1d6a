/*
 * On a fresh start, gives the renderer a new transparent diffuse material. In 80% of cases its
 * texture is a generated 2x2 checker of two random colours; otherwise it is the reference texture.
 * The texture field is marked for the level serializer.
 */
using UnityEngine;

public class CreateTexture : MonoBehaviour
{
    [SerializeThis]
    private Texture2D texture;

    public Texture2D referenceTexture;

    void Start()
    {
        if (LevelSerializer.IsDeserializing)
        {
            return;
        }

        Material material = new Material(Shader.Find("Transparent/Diffuse"));

        if (Random.value < 0.8f)
        {
            texture = new Texture2D(2, 2);

            Color color1 = new Color(Random.value, Random.value, Random.value, 1.0f);
            Color color2 = new Color(Random.value, Random.value, Random.value, 1.0f);

            texture.SetPixel(0, 0, color1);
            texture.SetPixel(0, 1, color2);
            texture.SetPixel(1, 1, color1);
            texture.SetPixel(1, 0, color2);

            // Without Apply, the SetPixel changes are not uploaded to the GPU and do not appear.
            texture.Apply();
        }
        else
        {
            texture = referenceTexture;
        }

        material.mainTexture = texture;

        this.renderer.material = material;
    }
}
