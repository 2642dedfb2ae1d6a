// The game's two scenes, "Menu" and "OnlyBegin", built the way Unity's scene files held them (art is blank).
using System;
using UnityEngine;
using iGUI;

public static partial class Scenes
{
	// The game folder, relative to the working folder (Unity's scenes pointed at C:/TibersBox2/).
	public static string GameFolder = "TibersBox2/";

	/// <summary>
	/// Each name is the key Engine.LoadLevel looks up, so it must match the level name passed to a
	/// load, such as the LevelLoad value "OnlyBegin" set in Menu; an unknown name only logs an
	/// error.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("OnlyBegin", OnlyBegin);
	}

	/// <summary>
	/// Makes a named 4 by 4 texture with no image loaded into it.
	/// </summary>
	static Texture2D Blank(string name)
	{
		Texture2D t = new Texture2D(4, 4);
		t.name = name;
		return t;
	}

	/// <summary>
	/// The Transform parent setter keeps each item's world position, rotation and scale while
	/// moving it under box.
	/// </summary>
	static void Inside(iGUIElement box, params iGUIElement[] items)
	{
		foreach (iGUIElement e in items) e.transform.parent = box.transform;
	}

	/// <summary>
	/// Turns off only each element's enabled flag; the GameObjects stay active.
	/// </summary>
	static void Hide(params iGUIElement[] items)
	{
		foreach (iGUIElement e in items) e.enabled = false;
	}

	static void Options(iGUIDropDownList list, params string[] options)
	{
		foreach (string o in options) list.addOption(o);
	}

	/// <summary>
	/// Run through Engine.LoadLevel, this builder runs inside Engine.Build, so Awake and OnEnable
	/// of scripts added before FlushAwake are held back until that call.
	/// </summary>
	static void Menu()
	{
		GameObject ui = new GameObject("root1");
		// Added before iGUIRoot, so its held-back Awake runs first when the flush walks the list
		// in the order the scripts were added.
		iGUICode_Menu code = ui.AddComponent<iGUICode_Menu>();
		ui.AddComponent<iGUIRoot>();
		code.pathEditor = GameFolder;
		code.pathAndroid = GameFolder;
		code.LevelLoad = "OnlyBegin";
		code.RandomPicture = true;
		code.Picture = new[] { Blank("Picture1"), Blank("Picture2"), Blank("Picture3") };

		StartCreatingDirectory download = new GameObject("Download").AddComponent<StartCreatingDirectory>();
		download.pathEditor = GameFolder;
		download.pathAndroid = GameFolder;
		download.WriteReadme = true;
		download.directory = new[] { "Models", "Ragdolls", "Textures", "Saves", "Emitter", "Screenshots" };
		// Matched by index with directory: the nth text belongs to the nth folder, so both arrays
		// must keep six entries in the same order.
		download.directoryInfo = new[] { "Put model packs (*.tb2m) here.", "Put ragdoll packs (*.tb2r) here.", "Put textures (*.png) here.", "Saved games (*.tb2).", "Put emitters (*.tb2e) here.", "Screenshots taken with F12." };
		download.ExportTexture = new[] { Blank("Wood"), Blank("Metal"), Blank("Stone") };
		code.Download = download;

		GameObject loadModels = new GameObject("LoadModels");
		// GameObject.FindGameObjectWithTag reaches this object through this tag.
		loadModels.tag = "LoadModels";
		loadModels.AddComponent<AssetsBundleLoadModels>().pathEditor = GameFolder;
		loadModels.AddComponent<AssetsBundleLoadRagdolls>().pathEditor = GameFolder;
		// GetComponent returns the first component of the type, which is the one just added
		// because each type is added once here.
		loadModels.GetComponent<AssetsBundleLoadModels>().pathAndroid = GameFolder;
		loadModels.GetComponent<AssetsBundleLoadRagdolls>().pathAndroid = GameFolder;
		code.LoadModels = loadModels;

		// Runs the Awake and OnEnable held back so far; components added after this, such as the
		// two animations below, wake at once, and the later flush in Build finds nothing left.
		Engine.FlushAwake();
		code.LogoImage.gameObject.AddComponent<iGUIOpacityAnimation>();
		code.MenuImage.gameObject.AddComponent<iGUIOpacityAnimation>();
		code.LogoImage.opacity = code.MenuImage.opacity = 0;
		// Listed in the same order as the Language enum's members.
		Options(code.LanguageDropDown, "English", "Russian");
		Options(code.QualityDropDown, "Bad", "Good", "Fantastic");
		code.Version.label.text = "1.0";
		Label("FAQ", iGUIRoot.FindElement("FAQ")); Label("Forum", code.Forum); Label("Yes", code.Yes); Label("No", code.No);
		Label("Download additional files?", code.DownloadAdditionalFiles); Label("Shadows", code.Shadows); Label("FPS bar", code.FpsBar);
		Label("Programmer", code.Programmer); Label("GUI designer", code.GUIDesigner); Label("Coming soon", code.ComingSoon, code.ComingSoon2);
		Inside(code.Menu, code.Play, code.Exit, code.Load, code.Options, code.Credits, code.More, iGUIRoot.FindElement("FAQ"), code.Forum, code.PictureShow);
		Inside(code.OptionsPanel, code.LanguageDropDown, code.QualityDropDown, code.Sound, code.Shadows, code.FpsBar, code.AntiAliasing, code.ImportTexture, code.BulletParticle, code.SensivityX, code.SensivityY);
		Inside(code.CreditsPanel, code.CreditsBox, code.Programmer, code.GUIDesigner);
		Inside(code.FAQPanel, code.FAQBox, code.FAQLabel1, code.FAQLabel2, code.FAQLabel3, code.FAQLabel4);
		Inside(code.LoadPanel, code.LoadBox);
		Inside(code.MoreBox, code.ComingSoon, code.ComingSoon2);
		Hide(code.Menu, code.OptionsPanel, code.CreditsPanel, code.MoreBox, code.FAQPanel, code.LoadPanel, code.Downloading, code.DownloadProgress,
			code.button1, code.listBox1, code.panel2, code.panel3, code.scrollView1, code.ManualsPanel, code.PacksPanel);
	}
}
