/*
 * On start, loads the file for the inspector-chosen language, English by default.
 */
using UnityEngine;

public class LanguageController : MonoBehaviour
{
	public Language currentLanguage = Language.English;
	
	void Start ()
	{
		LanguageManager.LoadLanguageFile(currentLanguage);
	}
}
