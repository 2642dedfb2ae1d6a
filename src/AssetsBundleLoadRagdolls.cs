using UnityEngine;
using System.Collections;
using System.IO;
/// <summary>
/// Loads every .tb2r bundle in the Ragdolls folder, keeping each bundle and its Icon texture at the
/// same index.
/// </summary>
public class AssetsBundleLoadRagdolls : MonoBehaviour {
	public bool Create;
	
	public bool Loader;
	public Texture2D[] Icons;
	
	public AssetBundle[] Bundles;
	// Use this for initialization
	public string pathEditor = "C:/IxvovexBox2/";
	public string pathAndroid = "//mnt/sdcard/IxvovexBox2/";
	void Start () {
		// On Android the device storage path replaces the desktop one before loading.
		if(Application.platform == RuntimePlatform.Android)
		{
			pathEditor = pathAndroid;
		}
		StartCoroutine(ImportRagdollsAsset());

	}
	
	IEnumerator ImportRagdollsAsset ()
	{
		yield return new WaitForSeconds(0.2f);
		// Create blocks a second load and is set only after every file has been read.
		if(Create == false)
		{
			DirectoryInfo path = new DirectoryInfo(pathEditor + "Ragdolls/");	
			// GetFiles throws if the folder does not exist.
			FileInfo[] LoadInfo = path.GetFiles("*.tb2r");
			Icons = new Texture2D [LoadInfo.Length];
			Bundles = new AssetBundle [LoadInfo.Length];
			for (int i = 0; i < LoadInfo.Length; i++) {
				FileInfo fi = LoadInfo[i];
				WWW www = new WWW ("file://" + fi.FullName);
				yield return www ;
				Icons[i] = (Texture2D)(www.assetBundle.Load ("Icon"));
				Bundles [i] =  www.assetBundle;
				// The main asset is created and destroyed at once; the bundle itself stays loaded
				// in Bundles.
				GameObject yourInstance = Instantiate(www.assetBundle.mainAsset, transform.position, transform.rotation) as GameObject;
				Destroy(yourInstance);
			}
			Create = true;
		}
	}
}
