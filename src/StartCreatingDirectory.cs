using UnityEngine;
using System.Collections;
using System.IO;


public class StartCreatingDirectory : MonoBehaviour {
	public bool WriteReadme;
	
	public string[] directory;
	public string[] directoryInfo;
	
	public Texture2D[] ExportTexture; 
	
	public string pathAndroid ="//mnt/sdcard/TibersBox2/";
	public string pathEditor ="C:/TibersBox2/";
	
// 		-- Start Directory search in internal or external storage :   -- 
 	void Start () 
 	{	 
	 	if(Application.platform == RuntimePlatform.Android)
	 	{
	 		// On Android the field is overwritten, so every later path uses the Android root.
	 		pathEditor = pathAndroid;
	 	}
	 	
	 	if (!Directory.Exists (pathEditor) )
	 	{
	 		Directory.CreateDirectory(pathEditor);
	 	}
	 	
	 	
	 	for (int i = 0; i < directory.Length; i++) 
	 	{ 			

	 			// Folders are filled only when newly created, so readmes are written once and
	 			// textures again only by DownloadTextures.
	 			if (!Directory.Exists (pathEditor + directory[i]) ) 
	 			{
	 				Directory.CreateDirectory(pathEditor + directory[i]);
	 				
		 			// The export depends on a folder named exactly Textures.
		 			if(directory[i] == "Textures")
			 		{
				 		SaveTextureToFile();
			 		}
			 		if(WriteReadme == true)
			 		{
			 			// directoryInfo needs an entry for each directory; the literal text null
			 			// skips the readme.
			 			if(directoryInfo[i] != "null")
				 		{
				 			File.WriteAllText(pathEditor + directory[i] +"/readme.txt",directoryInfo[i]);
				 		}
			 		}
	 			}
		}
	 	
 	}
// 		-- Transform Texture2D data in .png and data save it in directory: -- 
 	void SaveTextureToFile(){
 		for (int i = 0; i < ExportTexture.Length; i++) 
	 	{
	 		byte[] bytes = ExportTexture[i].EncodeToPNG();
			File.WriteAllBytes(pathEditor + "Textures/" + ExportTexture[i].name + ".png",bytes);
			
	 	}
	}
// 		-- Download: give the bundled textures as files in the Textures folder (started by the menu): -- 
	IEnumerator DownloadTextures(){
		if (!Directory.Exists (pathEditor + "Textures/") )
		{
			Directory.CreateDirectory(pathEditor + "Textures/");
		}
		SaveTextureToFile();
		yield break;
	}
}
