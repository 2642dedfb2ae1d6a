/*
 * Unless its UniqueIdentifier reports a load in progress, runs an endless coroutine that fades the
 * material colour from its starting value to blue and back.
 */
using UnityEngine;
using System.Collections;

public class ColorMe : MonoBehaviourEx
{
	// Use this for initialization
	void Start () 
	{
		if (!GetComponent <UniqueIdentifier>().IsDeserializing)
		{
			// Started by name, so it can be stopped by the same name.
			StartCoroutine("DoColorMe");
		}
	}

	IEnumerator DoColorMe()
	{
		Color c1 = renderer.material.color;
		Color c2 = Color.blue;
		while (true)
		{
			float lerp = 0.0f;
			while (lerp < 1.0f)
			{
				renderer.material.color = Color.Lerp(c1, c2, lerp);
				// Each fade takes about three seconds.
				lerp += Time.deltaTime / 3.0f;
				yield return null;
			}
			lerp = 0.0f;
			while (lerp < 1.0f)
			{
				renderer.material.color = Color.Lerp(c2, c1, lerp);
				lerp += Time.deltaTime / 3.0f;
				yield return null;
			}
		}
	}
}
