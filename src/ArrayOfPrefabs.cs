/*
 * Draws a "Hello" label, vertically centred by flexible space, and holds references to prefabs and
 * a text asset.
 */
using UnityEngine;

public class ArrayOfPrefabs : MonoBehaviour
{
    public GUIStyle style;
    public Transform[] prefabs;
    public TextAsset aTextAsset;

    // Use this for initialization
    void Start()
    {
        // During a load the red text colour is not applied here.
        if (LevelSerializer.IsDeserializing)
        {
            return;
        }
        style.normal.textColor = Color.red;
    }
    void OnGUI()
    {
        GUILayout.FlexibleSpace();
        GUILayout.Label("Hello", style);
        GUILayout.FlexibleSpace();
    }


}
