/*
 * Counts total play time across sessions. Hours, minutes and seconds are loaded from PlayerPrefs
 * at start, advanced each frame into HH:MM:SS text, and saved when the component is disabled.
 */
using UnityEngine;

public class TimeCounter : MonoBehaviour {
	
	public TextMesh Text;
	
	private float seconds;
	private float minutes;
	private float hours;
	void Start () {
		hours = PlayerPrefs.GetFloat("TimeHours",0);
		minutes = PlayerPrefs.GetFloat("TimeMinutes",0);
		seconds = PlayerPrefs.GetFloat("TimeSeconds",0);
	}
	
	
	
	public void Update () {
		
		seconds = seconds+Time.deltaTime;
		
		if(seconds>=60){
				minutes = minutes+1;
				// Subtracting 60 keeps the fraction: 60.02 s becomes one more minute and 0.02 s.
				seconds-=60;
			}
		if(minutes>=60){
				hours = hours+1;
				minutes=0;
			}
		Text.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
	}
	
//		--- Save Time: ---	
	void OnDisable() { 
		PlayerPrefs.SetFloat("TimeHours", hours);
		PlayerPrefs.SetFloat("TimeMinutes", minutes);
		PlayerPrefs.SetFloat("TimeSeconds", seconds);
	}
}
