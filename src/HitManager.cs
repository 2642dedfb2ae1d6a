/*
 * Shows a hit marker and keeps a score. DrawCrosshair waits 0.1 s and then sets a one-second
 * timer, during which OnGUI draws the texture centred with alpha equal to the time left, so it
 * fades from opaque to clear. AddScore counts up and shows the score.
 */
using UnityEngine;
using System.Collections;

public class HitManager : MonoBehaviour 
{
	public Texture hitCrosshairTexture;
	public TextMesh Text;
	public int score;
	
	private float time;
	private float alphaHit;
	
	void Start () 
	{
		
		
	}
	
	void Update () 
	{
		if (time > 0)
		{
			time -= Time.deltaTime;
		}
		 alphaHit = time;
	}
	public void DrawCrosshair()
	{
		StartCoroutine( HitSee());
	}
	IEnumerator HitSee()
	{
		yield return new WaitForSeconds(0.1f);
		
		time = 1;
		
	}
	void OnGUI()
	{
		if(time > 0)
		{
			GUI.color = new Color(1,1,1,alphaHit);
			GUI.DrawTexture(new Rect((Screen.width-hitCrosshairTexture.width)/2, (Screen.height-hitCrosshairTexture.height)/2, hitCrosshairTexture.width, hitCrosshairTexture.height), 
			hitCrosshairTexture);
		}
	}
	public void AddScore()
	{
		score++;
		Text.text = "Score:" + score;
	}
}
