/*
 * Bobs the local height around midpoint in a sine while the Horizontal or Vertical axis is
 * non-zero, scaled by their summed magnitudes clamped to 1. The timer steps by bobbingSpeed per
 * frame, wraps at 2π and resets to 0 when input stops.
 */
using UnityEngine;

public class HeadBobber : MonoBehaviour {

	float timer = 0.0f;
	public float bobbingSpeed = 0.18f;
	public float bobbingAmount = 0.8f;
	public float midpoint = 0.9070835f;
	void  Update ()
	{		
		float waveslice = 0.0f;
		float horizontal = Input.GetAxis ("Horizontal");
		float vertical = Input.GetAxis ("Vertical");
		Vector3 localPosition = transform.localPosition;		
		if (Mathf.Abs(horizontal) == 0 && Mathf.Abs(vertical) == 0) 
		{
			timer = 0.0f;
		}
		else 
		{
			// Sine is sampled before the step, so the first moving frame gives 0 and holds
			// midpoint.
			waveslice = Mathf.Sin(timer);
			timer = timer + bobbingSpeed;
			if (timer > Mathf.PI * 2) 
			{
				timer = timer - (Mathf.PI * 2);
			}
		}
		if (waveslice != 0)
		{
			float translateChange = waveslice * bobbingAmount;
			float totalAxes = Mathf.Abs(horizontal) + Mathf.Abs(vertical);
			totalAxes = Mathf.Clamp (totalAxes, 0.0f, 1.0f);
			translateChange = totalAxes * translateChange;
			localPosition.y = midpoint + translateChange;
		}
		else 
		{
			localPosition.y = midpoint;
		}
		transform.localPosition = localPosition;
	}
}
