using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using iGUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays in its own temporary working folder (game folder, PlayerPrefs.txt) on a fresh scene.
public abstract class GameTest : IDisposable
{
	readonly string oldDirectory = Directory.GetCurrentDirectory();
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "sandbox-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(Folder);
		Directory.SetCurrentDirectory(Folder);
		CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Engine.Reset();
	}

	public void Dispose()
	{
		Engine.Reset();
		Application.platform = RuntimePlatform.WindowsPlayer;
		Directory.SetCurrentDirectory(oldDirectory);
		Directory.Delete(Folder, true);
	}

	protected static string Run(string command) { return Commands.Run(command); }
	protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	protected static T Element<T>(string name) where T : iGUIElement { return (T)iGUIRoot.FindElement(name); }
	protected static string GamePath(string path) { return Scenes.GameFolder + path; }

	// The menu after its intro (about 5.5 s), ready for clicks.
	protected static iGUICode_Menu OpenMenu()
	{
		Engine.LoadLevel("Menu");
		Engine.Frames(300);
		return iGUICode_Menu.getInstance();
	}

	// The game scene, loaded from the menu's Play button as a player does.
	protected static iGUICode_OnlyBegin Play()
	{
		OpenMenu();
		Assert.Equal("clicked Play", Run("click Play"));
		Engine.Frames(60);
		return iGUICode_OnlyBegin.getInstance();
	}
}
