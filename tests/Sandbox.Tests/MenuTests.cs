/*
 * Drives the menu scene through text commands and frame steps, checking the first-start intro,
 * language choice, saved options, panel toggles, loading a save, scene changes, the texture
 * download prompt and the game folder. Most tests reach the ready menu through OpenMenu. Those
 * that check the intro or the first start load the level themselves and count frames. Pack writes
 * zip packs with a real PNG icon for the model and ragdoll loaders.
 */
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using iGUI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void M1_FirstStartTakesSystemLanguageFillsControlsAndOpensMenuAfterIntro()
	{
		// A Russian system culture and no FirstStart flag make the first start choose Language 1.
		CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
		PlayerPrefs.SetFloat("SensivityX", 0.7f);
		PlayerPrefs.SetInt("Shadows", 1);
		Engine.LoadLevel("Menu");
		iGUICode_Menu menu = iGUICode_Menu.getInstance();
		// Two frames are enough for Start to save the language and fill the controls from
		// PlayerPrefs.
		Engine.Frames(2);
		Assert.Equal(1, PlayerPrefs.GetInt("Language", 0));
		Assert.Equal(0.7f, menu.SensivityX.value);
		Assert.True(menu.Shadows.value);
		Assert.True(menu.Load.passive);
		Assert.EndsWith(" Lite", menu.Version.label.text);
		Assert.Equal(16, menu.PictureShow.images.Count);
		Assert.False(menu.Menu.enabled);
		// After 120 frames the logo is fully shown and the labels are Russian. 200 more fade it
		// out and bring up the menu.
		Engine.Frames(120);
		Assert.Equal(1f, menu.LogoImage.opacity);
		Assert.Equal("Играть", menu.Play.label.text);
		Engine.Frames(200);
		Assert.Equal(new[] { 0f, 1f }, new[] { menu.LogoImage.opacity, menu.MenuImage.opacity });
		Assert.True(menu.Menu.enabled);
	}

	[Fact]
	public void M1_SavedLanguageWinsOverSystemLanguageAfterFirstStart()
	{
		PlayerPrefs.SetInt("FirstStart", 1);
		CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
		iGUICode_Menu menu = OpenMenu();
		// The Language key is either never written or written as 0, and the labels stay English.
		Assert.Equal(0, PlayerPrefs.GetInt("Language", 0));
		Assert.Equal("Play", menu.Play.label.text);
	}

	[Fact]
	public void M2_LanguageDropDownRelabelsAndSaves()
	{
		iGUICode_Menu menu = OpenMenu();
		Run("click Options");
		// A set by option text replies with the index and the text it chose.
		Assert.Equal("LanguageDropDown = 1 Russian", Run("set LanguageDropDown Russian"));
		Assert.Equal(1, PlayerPrefs.GetInt("Language", 0));
		Assert.Equal("Выход", menu.Exit.label.text);
		Assert.Equal("Хорошее", menu.QualityDropDown.options[1].text);
		Run("set LanguageDropDown 0");
		Assert.Equal("Exit", menu.Exit.label.text);
	}

	[Fact]
	public void M3_OptionsAreSavedAndQualityApplied()
	{
		OpenMenu();
		Run("click Options");
		Run("set QualityDropDown 2");
		Run("set Sound off");
		Run("set Shadows on");
		Run("set FpsBar on");
		Run("set AntiAliasing on");
		Run("set ImportTexture off");
		Run("set BulletParticle off");
		Run("set SensivityX 0.5");
		Run("set SensivityY 0.6");
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		string[] keys = { "Quality", "Sound", "Shadows", "FPS", "AntiAliasing", "ImportTexture", "BulletParticle" };
		// Switches are saved as 1 or 0. The default of -1 would show a key that was never written.
		Assert.Equal(new[] { 2, 0, 1, 1, 1, 0, 0 }, keys.Select(k => PlayerPrefs.GetInt(k, -1)).ToArray());
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SensivityX", 0));
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("SensivityY", 0));
	}

	[Fact]
	public void M4_EachPanelButtonTogglesItsPanelAndClosesTheOthers()
	{
		iGUICode_Menu menu = OpenMenu();
		iGUIElement[] panels = { menu.OptionsPanel, menu.CreditsPanel, menu.MoreBox, menu.FAQPanel };
		string[] buttons = { "Options", "Credits", "More", "FAQ" };
		for (int i = 0; i < buttons.Length; i++)
		{
			Run("click " + buttons[i]);
			// Exactly the panel of the clicked button is open.
			Assert.Equal(buttons.Select((b, j) => j == i).ToArray(), panels.Select(p => p.enabled).ToArray());
		}
		// Clicking FAQ again closes it, so no panel is open.
		Run("click FAQ");
		Assert.DoesNotContain(panels, p => p.enabled);
	}

	[Fact]
	public void M5_LoadListsSavesOnceAndAClickLoadsThatGame()
	{
		// A small scene with a UniqueIdentifier crate is saved, so Load has a position to restore.
		Engine.RegisterScene("Saved", () => new GameObject("Crate").AddComponent<UniqueIdentifier>());
		Engine.LoadLevel("Saved");
		GameObject.Find("Crate").transform.position = new Vector3(1, 2, 3);
		LevelSerializer.SerializeLevelToFile("first", GamePath("Saves/"));
		iGUICode_Menu menu = OpenMenu();
		// Lite leaves Load passive, so the test makes it active by hand.
		Assert.Equal("Load is hidden or passive", Run("click Load"));
		menu.Load.passive = false;
		Run("click Load");
		Run("click Load");
		Run("click Load");
		// Three clicks give one entry, so the list is built only once.
		Assert.Equal(new[] { "first.tb2" }, menu.LoadBox.GetComponentsInChildren<iGUIButton>().Select(b => b.label.text));
		Assert.Equal("clicked LoadBox_0", Run("click LoadBox_0"));
		Engine.Frames(3);
		Assert.Equal("Saved", Application.loadedLevelName);
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Crate").transform.position);
		// The LoadModels object is still there in the loaded scene.
		Assert.NotNull(GameObject.FindGameObjectWithTag("LoadModels"));
	}

	[Fact]
	public void M6_PlayKeepsLoadModelsExitQuitsForumOpensAddress()
	{
		OpenMenu();
		Run("click Play");
		Engine.Frame();
		Assert.Equal("OnlyBegin", Application.loadedLevelName);
		Assert.NotNull(GameObject.FindGameObjectWithTag("LoadModels").GetComponent<AssetsBundleLoadModels>());
		Engine.LoadLevel("Menu");
		Engine.Frames(300);
		Run("click Forum");
		Assert.Single(Engine.openedUrls);
		Run("click Exit");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void M7_YesDownloadsTexturesAndHidesPromptNoOpensMenu()
	{
		iGUICode_Menu menu = OpenMenu();
		// With Textures deleted, Yes has to download the files again.
		Directory.Delete(GamePath("Textures"), true);
		Run("click Yes");
		Assert.True(File.Exists(GamePath("Textures/Wood.png")));
		Assert.False(menu.DownloadAdditionalFiles.enabled || menu.Yes.enabled || menu.No.enabled);
		// A fresh menu brings the prompt back, so No can be tested.
		Engine.LoadLevel("Menu");
		Engine.Frames(2);
		Run("click No");
		Assert.True(iGUICode_Menu.getInstance().Menu.enabled);
	}

	[Fact]
	public void M8_FirstStartMakesGameFolderWithReadmesAndTextures()
	{
		Engine.LoadLevel("Menu");
		Engine.Frame();
		foreach (string folder in new[] { "Models", "Ragdolls", "Textures", "Saves", "Emitter", "Screenshots" })
			Assert.True(File.Exists(GamePath(folder + "/readme.txt")), folder);
		Texture2D wood = new WWW("file://" + Path.GetFullPath(GamePath("Textures/Wood.png"))).texture;
		Assert.Equal(4, wood.width);
	}

	[Fact]
	public void M9_ModelAndRagdollPacksLoadWithTheirIcons()
	{
		Directory.CreateDirectory(GamePath("Models"));
		Directory.CreateDirectory(GamePath("Ragdolls"));
		Pack(GamePath("Models/Crate.tb2m"));
		Pack(GamePath("Models/Barrel.tb2m"));
		Pack(GamePath("Ragdolls/Man.tb2r"));
		Engine.LoadLevel("Menu");
		Engine.Frames(20);
		GameObject load = GameObject.FindGameObjectWithTag("LoadModels");
		AssetsBundleLoadModels models = load.GetComponent<AssetsBundleLoadModels>();
		// Names are sorted because load order is not part of the check.
		Assert.Equal(new[] { "Barrel", "Crate" }, models.Bundles.Select(b => ((GameObject)b.mainAsset).name).OrderBy(n => n));
		Assert.All(models.Icons, icon => Assert.Equal("Icon", icon.name));
		Assert.Equal("Icon", load.GetComponent<AssetsBundleLoadRagdolls>().Icons.Single().name);
		// Loading a pack places no instance in the scene.
		Assert.Null(GameObject.Find("Crate(Clone)"));
	}

	static void Pack(string path)
	{
		using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
		using (Stream s = zip.CreateEntry("Icon.png").Open())
		{
			// A 2x2 texture encoded as PNG gives the icon real image bytes to load.
			byte[] png = new Texture2D(2, 2).EncodeToPNG();
			s.Write(png, 0, png.Length);
		}
	}
}
