/*
 * Drives small game scripts with no scene of their own through the test engine and checks what
 * each one does. The tests build a scene or a few objects, step frames, feed keys, touches and
 * mouse input, then read back transforms, materials, drawn GUI lines, logs and files. The helpers
 * at the top are shared by every test: two create components, one reads private fields by
 * reflection, one presses a key and advances a frame, and one counts live objects by name. The
 * save tests depend on UniqueIdentifier being added to every object whose state must come back
 * after a load.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using iGUI;
using Xunit;

// Scripts that no scene of the game uses, each in a small scene built here from the real classes.
public class SmallScriptTests : GameTest
{
	/// <summary>
	/// Creates a fresh GameObject with only the requested component, so the object cannot take part
	/// in save and load.
	/// </summary>
	static T Make<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
	/// <summary>
	/// Adds UniqueIdentifier before the requested component, so the level serializer can store the
	/// object and match it again on load.
	/// </summary>
	static T Saved<T>(string name) where T : Component
	{
		GameObject g = new GameObject(name);
		g.AddComponent<UniqueIdentifier>();
		return g.AddComponent<T>();
	}
	/// <summary>
	/// Reads a non-public instance field by reflection; a misspelled field name makes GetField
	/// return null, and the GetValue call then throws.
	/// </summary>
	static object Private(object o, string field) { return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }
	/// <summary>
	/// Steps one frame after pressing so the script's Update sees the key during that frame.
	/// </summary>
	static void Press(KeyCode key) { Input.PressKey(key); Engine.Frame(); }
	/// <summary>
	/// Matches names exactly, so "Box(Clone)" counts only clones and never the prefab named "Box".
	/// </summary>
	static int Count(string name) { return Engine.LiveObjects().Count(g => g.name == name); }

	[Fact]
	public void S1_SaveAndLoadKeepsTheLevelInMemory()
	{
		Engine.RegisterScene("Small", () =>
		{
			GameObject crate = new GameObject("Crate");
			crate.AddComponent<UniqueIdentifier>();
			// The saver only gets the crate by reference; the crate's UniqueIdentifier is what
			// lets its position be stored.
			Make<SaveAndLoad>("Saver").theObject = crate;
		});
		Engine.LoadLevel("Small");
		GameObject.Find("Crate").transform.position = new Vector3(1, 2, 3);
		Press(KeyCode.S);
		GameObject.Find("Crate").transform.position = Vector3.zero;
		Press(KeyCode.L);
		// Gives one extra frame after L before checking, because the restored position may only
		// appear a frame later.
		Engine.Frame();
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Crate").transform.position);
		// No .tb2 file anywhere under Folder shows that S and L keep the saved level in memory
		// rather than on disk.
		Assert.Empty(Directory.GetFiles(Folder, "*.tb2", SearchOption.AllDirectories));
	}

	[Fact]
	public void S2_Test2SpawnsCopiesAtOriginThatQuickSaveKeeps()
	{
		Engine.RegisterScene("Small", () =>
		{
			GameObject box = new GameObject("Box");
			box.AddComponent<UniqueIdentifier>();
			box.transform.position = new Vector3(4, 4, 4);
			// The prefab sits at (4,4,4), so finding the clone at the origin proves that A places
			// it there itself.
			Make<Test2>("Saver").obj = Engine.Prefab(box);
		});
		Engine.LoadLevel("Small");
		Press(KeyCode.A);
		Transform copy = GameObject.Find("Box(Clone)").transform;
		Assert.Equal(Vector3.zero, copy.position);
		copy.position = Vector3.one;
		Press(KeyCode.F6);
		// F6 writes to this fixed absolute path, not to the test's Folder.
		Assert.True(File.Exists("C:/IxvovexBox2/Saves/test.tb2"));
		Press(KeyCode.A);
		// A second A adds one more clone before the load, so the load must remove it and leave
		// only the saved one.
		Assert.Equal(2, Count("Box(Clone)"));
		Press(KeyCode.F9);
		Engine.Frame();
		// After F9, exactly one clone remains, at the position it had when saved (Vector3.one),
		// not at the origin.
		Assert.Equal(1, Count("Box(Clone)"));
		Assert.Equal(Vector3.one, GameObject.Find("Box(Clone)").transform.position);
	}

	[Fact]
	public void S3_SmallScriptsKeepTheirStateOverSaveAndLoad()
	{
		Texture2D reference = new Texture2D(2, 2);
		Engine.RegisterScene("Small", () =>
		{
			Saved<Renderer>("Fade").gameObject.AddComponent<ColorMe>();
			Saved<ScaleObject>("Scale");
			Saved<Renderer>("Texture").gameObject.AddComponent<CreateTexture>().referenceTexture = reference;
			GameObject sphere = Engine.Prefab(new GameObject("Sphere"));
			sphere.AddComponent<UniqueIdentifier>();
			// Eight parents share the same sphere prefab, and Children() later records every
			// child's name and local position to compare before and after the load.
			for (int i = 0; i < 8; i++) Saved<CreateChildSphere>("Parent" + i).prefab = sphere.transform;
			Saved<AdditionalDataStorage>("Data");
			Saved<DeletedComponent>("Delete").gameObject.AddComponent<DeleteComponent>();
			Saved<RenameObject>("Rename");
			Saved<ArrayOfPrefabs>("Array");
		});
		Engine.LoadLevel("Small");
		// Fifty frames let the scripts run well past their start, so the saved state is not just
		// the initial state.
		Engine.Frames(50);
		Color fade = Find<Renderer>("Fade").material.color;
		Vector3 scale = GameObject.Find("Scale").transform.localScale;
		byte[] png = ((Texture2D)Private(Find<CreateTexture>("Texture"), "texture")).EncodeToPNG();
		string children = Children();
		float data = Find<AdditionalDataStorage>("Data").data.value;
		string name = Object.FindObjectOfType(typeof(RenameObject)).name;
		Assert.Null(Find<DeletedComponent>("Delete"));
		LevelSerializer.SerializeLevelToFile("s3", "Saves");
		LevelSerializer.LoadSavedLevelFromFile("s3.tb2", "Saves");
		Engine.Frames(20);
		// Twenty frames after loading, red has dropped by 0.1 to 0.14 from the saved value, so the
		// fade continues from where it was saved.
		Assert.InRange(fade.r - Find<Renderer>("Fade").material.color.r, 0.1f, 0.14f);
		// The scale has grown by 0.4 to 0.6 since saving, so it keeps growing from the restored
		// size.
		Assert.InRange(GameObject.Find("Scale").transform.localScale.x - scale.x, 0.4f, 0.6f);
		// The private texture and the renderer's main texture must both encode to the same PNG
		// bytes as before the save.
		Assert.Equal(png, ((Texture2D)Private(Find<CreateTexture>("Texture"), "texture")).EncodeToPNG());
		Assert.Equal(png, ((Texture2D)Find<Renderer>("Texture").material.mainTexture).EncodeToPNG());
		Assert.Equal(children, Children());
		Assert.Equal(data, Find<AdditionalDataStorage>("Data").data.value);
		Assert.Equal(name, Object.FindObjectOfType(typeof(RenameObject)).name);
		// The deleted component must stay deleted after loading rather than come back.
		Assert.Null(Find<DeletedComponent>("Delete"));
		Assert.Contains("Label: Hello " + Color.red, GUI.drawn);
	}

	[Fact]
	public void S3_ChangeColorKeepsItsColourOverSaveAndLoad()
	{
		Engine.RegisterScene("Small", () => Saved<Renderer>("Colour").gameObject.AddComponent<ChangeColor>());
		Engine.LoadLevel("Small");
		Engine.Frames(10);
		Color saved = Find<Renderer>("Colour").material.color;
		// Saves and reloads entirely in memory, without going through a file.
		LevelSerializer.LoadNow(LevelSerializer.SerializeLevel(false, null), false, false);
		Engine.Frames(10);
		Color now = Find<Renderer>("Colour").material.color;
		// Each channel may only have moved forward by up to 0.2 in the ten frames since the
		// reload, so the colour resumes from the saved value and is not reset.
		Assert.InRange(now.r - saved.r, 0f, 0.2f);
		Assert.InRange(now.b - saved.b, 0f, 0.2f);
	}

	static string Children()
	{
		// Builds a string such as "Child(x, y, z),..." for each parent and joins the parents with
		// ';', so any change in order, name or position makes the two strings differ.
		return string.Join(";", Enumerable.Range(0, 8).Select(i => string.Join(",", GameObject.Find("Parent" + i).transform.Cast<Transform>().Select(t => t.name + t.localPosition))));
	}

	[Fact]
	public void X1_TimeCounterKeepsPlayTimeAcrossRuns()
	{
		// Starts the stored time just under two hours, so the first frame makes it roll over into
		// "02:00:00".
		PlayerPrefs.SetFloat("TimeHours", 1);
		PlayerPrefs.SetFloat("TimeMinutes", 59);
		PlayerPrefs.SetFloat("TimeSeconds", 59.99f);
		TimeCounter counter = Make<TimeCounter>("Clock");
		counter.Text = counter.gameObject.AddComponent<TextMesh>();
		Engine.Frame();
		Assert.Equal("02:00:00", counter.Text.text);
		Engine.Frames(148);
		// Quitting must save the elapsed time; after Engine.Reset, a new counter reads it back and
		// shows the later "02:00:03".
		Application.Quit();
		Engine.Frame();
		Assert.Null(GameObject.Find("Clock"));
		Engine.Reset();
		counter = Make<TimeCounter>("Clock");
		counter.Text = counter.gameObject.AddComponent<TextMesh>();
		Engine.Frame();
		Assert.Equal("02:00:03", counter.Text.text);
		Engine.Frames(50);
		Assert.Equal("02:00:04", counter.Text.text);
	}

	[Fact]
	public void X2_HitManagerShowsMarkerAfterATenthFadesItAndCountsScore()
	{
		HitManager hits = Make<HitManager>("Hits");
		hits.Text = hits.gameObject.AddComponent<TextMesh>();
		hits.hitCrosshairTexture = new Texture2D(32, 32) { name = "Hit" };
		hits.DrawCrosshair();
		// Four frames are too few for the marker to appear, so nothing is drawn yet.
		Engine.Frames(4);
		Assert.Empty(GUI.drawn);
		Engine.Frames(10);
		// 624,344 is 16 pixels left of and above 640,360, so the 32-pixel texture is drawn centred
		// there, with alpha starting at 0.8.
		Assert.StartsWith("Texture (624,344,32,32): Hit RGBA(1.000, 1.000, 1.000, 0.8", GUI.drawn.Single());
		// By fifty frames later the marker has faded out and is no longer drawn.
		Engine.Frames(50);
		Assert.Empty(GUI.drawn);
		hits.AddScore();
		hits.AddScore();
		// Two calls give "Score:2", so each call adds one.
		Assert.Equal("Score:2", hits.Text.text);
	}

	[Fact]
	public void X3_SetPositionsDragsPinchesSavesAndGetModeRestores()
	{
		GUITexture tex = Make<GUITexture>("Button");
		tex.transform.position = new Vector3(0.5f, 0.5f, 0);
		tex.transform.localScale = Vector3.zero;
		tex.pixelInset = new Rect(-50, -25, 100, 50);
		tex.gameObject.AddComponent<SetPositions>().WhatDo = SetPositions.Function.Set;
		Input.PlaceTouch(0, new Vector2(600, 340));
		Engine.Frame();
		Input.PlaceTouch(0, new Vector2(610, 345));
		Input.SetMouse(new Vector3(610, 345, 0), false);
		Engine.Frame();
		// Moving a single touch drags the inset, and only x and y change; the size stays 100 by
		// 50.
		Assert.Equal(new Rect(-30, -15, 100, 50), tex.pixelInset);
		Input.PlaceTouch(0, new Vector2(650, 370));
		Input.PlaceTouch(1, new Vector2(750, 370));
		Engine.Frame();
		Input.PlaceTouch(1, new Vector2(950, 370));
		Engine.Frames(2);
		// Spreading two touches by 200 pixels only grows the size by 2 on each side, while the
		// position is kept from the drag.
		Assert.Equal(new Rect(-30, -15, 102, 52), tex.pixelInset);
		tex.GetComponent<SetPositions>().SavePos();
		Engine.Reset();
		tex = Make<GUITexture>("Button");
		// WhatDo is left at its default here, which is expected to restore the saved rect rather
		// than let the user drag it.
		tex.gameObject.AddComponent<SetPositions>();
		Engine.Frame();
		Assert.Equal(new Rect(-30, -15, 102, 52), tex.pixelInset);
		Engine.Frames(55);
		// The restoring component removes itself within 55 frames.
		Assert.Null(tex.GetComponent<SetPositions>());
	}

	[Fact]
	public void X4_SmallScriptsDoTheirOneThing()
	{
		Texture2D[] skins = { new Texture2D(2, 2), new Texture2D(2, 2) };
		File.WriteAllBytes("Wood.png", new Texture2D(3, 3).EncodeToPNG());
		Transform child = null, ball = null;
		Engine.Build(() =>
		{
			Make<Renderer>("Scroll").gameObject.AddComponent<TextureAnimation>();
			Make<Renderer>("Zombie").gameObject.AddComponent<ZombieRandomSkin>().Skin = skins;
			Make<MeshFilter>("Mesh").gameObject.AddComponent<SwitchMesh>().mesh = new Mesh();
			GameObject.Find("Mesh").AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 5);
			Make<Camera>("Eye").tag = "MainCamera";
			Make<Rigidbody>("Door").gameObject.AddComponent<OpenDoor>();
			ball = new GameObject("Ball").transform;
			ball.position = new Vector3(2, 0, 0);
			CentreAndPointMe centre = Make<CentreAndPointMe>("Centre");
			centre.ball1 = ball;
			centre.ball2 = new GameObject("Ball2").transform;
			Rigidbody spun = Make<Rigidbody>("Spun");
			spun.gameObject.AddComponent<AddSomeForce>();
			child = new GameObject("Child").transform;
			child.parent = spun.transform;
			Make<DestroyRagdoll>("Ragdoll");
			Make<Animation>("Gun").gameObject.AddComponent<AutomaticFireTest>();
			Make<LanguageController>("Language").currentLanguage = Language.Russian;
			Trails trails = Make<TrailRenderer>("Trail").gameObject.AddComponent<Trails>();
			trails.SetTexture = true;
			trails.TextureURL = Path.GetFullPath("Wood.png");
			trails.Lengths = 10;
			trails.StartSize = 0.5f;
		});
		// The left button is held down from the first frame, so the gun starts its firing
		// animation right away.
		Input.SetMouse(new Vector3(640, 360, 0), true);
		Input.PressKey(KeyCode.B);
		Engine.Frame();
		Assert.Contains((Texture2D)Find<Renderer>("Zombie").material.mainTexture, skins);
		Assert.Equal("fullshot", Find<Animation>("Gun").playing);
		Assert.Equal(new Vector3(0, 0, 10), Find<Rigidbody>("Door").velocity);
		Assert.Equal(new Vector3(0, -3, 0), Find<Rigidbody>("Door").angularVelocity);
		Assert.Equal(new Vector3(1, 0, 0), GameObject.Find("Centre").transform.position);
		// Uses == rather than Assert.Equal because Vector3's == allows a small tolerance, and a
		// forward computed by rotation is rarely exact.
		Assert.True(GameObject.Find("Centre").transform.forward == new Vector3(0, 0, -1));
		// The Russian language set on the controller must already be in effect for lookups in the
		// same frame.
		Assert.Equal("Играть", LanguageManager.GetText("Play"));
		Assert.Same(child, Find<AddSomeForce>("Spun").aChild);
		Vector3 spin = Find<Rigidbody>("Spun").angularVelocity;
		// The spin only needs to be non-zero and bounded, since the force on it is not fixed.
		Assert.InRange(spin.magnitude, 1e-6f, 10f);
		Assert.Same(Find<SwitchMesh>("Mesh").mesh, Find<MeshFilter>("Mesh").mesh);
		Input.ReleaseKey(KeyCode.Mouse0);
		Engine.Frames(49);
		Assert.Equal("idle", Find<Animation>("Gun").playing);
		// Unchanged spin after 49 more frames means the force is applied only once.
		Assert.Equal(spin, Find<Rigidbody>("Spun").angularVelocity);
		Assert.Equal(0.49f, Find<Renderer>("Scroll").material.mainTextureOffset.x, 4);
		Assert.Equal(new[] { 10f, 0.5f }, new[] { Find<TrailRenderer>("Trail").time, Find<TrailRenderer>("Trail").startWidth });
		// The trail texture must be loaded from the Wood.png file: its name comes from the file
		// name and its width is 3.
		Assert.Equal(new[] { "Wood", "3" }, new[] { Find<TrailRenderer>("Trail").material.mainTexture.name, "" + Find<TrailRenderer>("Trail").material.mainTexture.width });
		Assert.NotNull(GameObject.Find("Ragdoll"));
		Engine.Frames(110);
		// The ragdoll object still exists after 50 frames but is gone after 110 more.
		Assert.Null(GameObject.Find("Ragdoll"));
	}

	[Fact]
	public void X5_NewFunctionSceneToolsPrimitivesTexturesAndNpcGrid()
	{
		Directory.CreateDirectory("C:/IxvovexBox2/Textures");
		// Writes two texture files into the fixed folder that the GUI scans for custom textures.
		foreach (string n in new[] { "Wood", "Stone" }) File.WriteAllBytes("C:/IxvovexBox2/Textures/" + n + ".png", new Texture2D(2, 2).EncodeToPNG());
		iGUICode_NewFunctionScene code = null;
		Engine.Build(() =>
		{
			code = Make<iGUICode_NewFunctionScene>("GUI");
			code.gameObject.AddComponent<iGUIRoot>();
			SwitchGun guns = Make<SwitchGun>("Guns");
			guns.activeWeapon = new[] { new GameObject("Hands"), new GameObject("ToolGun") };
			code.SwitchGuns = guns;
			code.FunctionsWeapon = guns.activeWeapon[1].AddComponent<FunctionsWeapon>();
			code.LookCamera = Make<Camera>("Camera").gameObject.AddComponent<TouchLook>();
			code.LookCamera.enabled = false;
			code.LookCamera.transform.position = new Vector3(0, 0, -10);
			Make<BoxCollider>("Floor");
			code.PrimitivesObjects = new[] { Engine.Prefab(new GameObject("Cube")), Engine.Prefab(new GameObject("Sphere")) };
			code.PrimitivesObjects[1].AddComponent<SphereCollider>();
			code.NPCsStandartObjectsIcon = Enumerable.Range(0, 8).Select(i => new Texture2D(2, 2)).ToArray();
		});
		Engine.Frames(20);
		Assert.True(code.Balloons.Click());
		// Choosing Balloons opens its box, closes the construction box and swaps the hands for the
		// tool gun.
		Assert.True(code.BalloonsBox.enabled && !code.ConstructionBox.enabled && GameObject.Find("ToolGun") != null && GameObject.Find("Hands") == null);
		Assert.Equal(FunctionsWeapon.Functions.Balloons, code.FunctionsWeapon.Function);
		code.Primitives.Click();
		Assert.True(code.PrimitivesBox.enabled && !code.ModelBox.enabled);
		Assert.True(code.PrimitivesDropDown.SetValueFromString("Sphere"));
		code.PrimitivesApply.Click();
		GameObject clone = Engine.LiveObjects().Single(g => g.GetComponent<SphereCollider>() != null);
		Assert.Matches("^Primitives[0-9]+$", clone.name);
		// The sphere is placed half a unit in front of the origin, towards the camera at z = -10.
		Assert.Equal(new Vector3(0, 0, -0.5f), clone.transform.position);
		code.TextureButton.Click();
		Assert.Equal(FunctionsWeapon.Functions.Textures, code.FunctionsWeapon.Function);
		// The options are sorted before comparing because the order in which files are listed is
		// not fixed.
		Assert.Equal(new[] { "Stone", "Wood" }, code.TextureDropDown.options.Select(o => o.text).OrderBy(t => t));
		Assert.All(code.TextureDropDown.options, o => Assert.Equal(o.text, o.image.name));
		code.Standart.Click();
		Assert.True(code.StandartContainer.enabled && !code.NPCsBox.enabled);
		Assert.Equal(8, code.StandartScroll.GetComponentsInChildren<iGUIImage>().Length);
		code.StandartBack.Click();
		// Opening the list a second time must not add icons twice; the count stays at 8.
		code.Standart.Click();
		iGUIImage[] icons = code.StandartScroll.GetComponentsInChildren<iGUIImage>();
		Assert.Equal(8, icons.Length);
		// Two rows of five: the area is two high and every icon lies inside it.
		Assert.Equal(2f, code.StandartScroll.areaHeight);
		// Icon 4 ends the first row (x 0.9) and icon 5 starts the second (x 0.1, y 0.425), so the
		// rows hold five icons each.
		Assert.Equal(new[] { 0.9f, 0.15f, 0.1f, 0.425f }, new[] { icons[4].positionAndSize.x, icons[4].positionAndSize.y, icons[5].positionAndSize.x, icons[5].positionAndSize.y }.Select(f => (float)System.Math.Round(f, 4)));
		Assert.All(icons, i => Assert.True(i.positionAndSize.y + i.positionAndSize.height <= 1));
		icons[7].Click();
		// Clicking an icon logs its index, here "7" for the eighth.
		Assert.Equal("7", Engine.log.Last());
		// With no Textures folder the texture lists are empty and the tools still open.
		Directory.Delete("C:/IxvovexBox2/Textures", true);
		Engine.Build(() =>
		{
			code = Make<iGUICode_NewFunctionScene>("Bare");
			code.gameObject.AddComponent<iGUIRoot>();
			code.SwitchGuns = GameObject.Find("Guns").GetComponent<SwitchGun>();
			code.FunctionsWeapon = code.SwitchGuns.activeWeapon[1].GetComponent<FunctionsWeapon>();
		});
		Engine.Frame();
		// With the folder deleted, the custom texture list is empty rather than failing.
		Assert.Empty(code.CustomTexture);
		code.Trails.Click();
		Assert.Equal(FunctionsWeapon.Functions.Trails, code.FunctionsWeapon.Function);
	}

	[Fact]
	public void X6_TestIGUIGetInstanceIsTheLastAwokenWithItsWidgetsBound()
	{
		Make<iGUICode_TestIGUI>("First").gameObject.AddComponent<iGUIRoot>();
		iGUICode_TestIGUI second = Make<iGUICode_TestIGUI>("Second");
		iGUIRoot root = second.gameObject.AddComponent<iGUIRoot>();
		// The last script to wake becomes the instance that getInstance returns.
		Assert.Same(second, iGUICode_TestIGUI.getInstance());
		Assert.Same(root, second.root1);
		// Each widget must be bound and be a direct child of the root; any that is not maps to
		// null and fails the comparison.
		Assert.Equal(new[] { "progressBar1", "dropDownList1", "switch1", "button1", "floatHorizontalSlider1" },
			new iGUIElement[] { second.progressBar1, second.dropDownList1, second.switch1, second.button1, second.floatHorizontalSlider1 }.Select(e => e.transform.parent == root.transform ? e.name : null));
	}
}
