/*
 * Unless a load is in progress, runs an endless extended coroutine that grows the object to five
 * times its starting scale and back.
 */
using UnityEngine;
using System.Collections;

public class ScaleObject : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		if (!GetComponent <UniqueIdentifier>().IsDeserializing)
		{
			this.StartExtendedCoroutine(ScaleMe());
		}
	}
	
	IEnumerator ScaleMe()
	{
		Vector3 scale = transform.localScale;
		// For example, a start scale of (1,1,1) peaks at (5,5,5), and each leg takes about three
		// seconds.
		Vector3 newScale = scale*5.0f;
		while (true)
		{
			float lerp = 0.0f;
			while (lerp < 1.0f)
			{
				transform.localScale = Vector3.Lerp(scale, newScale, lerp);
				lerp += Time.deltaTime / 3.0f;
				yield return null;
			}
			lerp = 0.0f;
			while (lerp < 1.0f)
			{
				transform.localScale = Vector3.Lerp(newScale, scale, lerp);
				lerp += Time.deltaTime / 3.0f;
				yield return null;
			}
		}
	}
}
