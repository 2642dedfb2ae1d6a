/*
 * Holds an inspector-assigned array of materials and has no behaviour.
 */
using UnityEngine;

public class GetMaterials : MonoBehaviour {
	public Material[] Materials;
}
