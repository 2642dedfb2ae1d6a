/*
 * Drives the game scene through text commands (click, set, tap, aim, key) and engine frame steps,
 * then checks the tool menu, pause menu, tool gun effects, spawning and save/load against the live
 * objects. Most tests enter through Play or PlayFull, open the tool menu with Menu, point and fire
 * with Shoot, and find placed tools by name with Spawned. Pack and Emitter write a model pack or
 * an emitter file into the game folder before Play, so the scene's start finds them. The tests
 * share PlayerPrefs, the working folder and the engine state, so the base class resets them around
 * each test.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using iGUI;
using Xunit;

// The game scene's tool menu and pause menu (iGUICode_OnlyBegin) and the tool gun (FunctionsWeapon) on the props.
public class GameUiTests : GameTest
{
	[Fact]
	public void G1_StartImportsTexturesEmittersModelIconsAndRelabelsInSavedLanguage()
	{
		// FirstStart 1 skips the first-start path, so the saved Language 1 is used rather than the
		// system language, as MenuTests M1 checks.
		PlayerPrefs.SetInt("FirstStart", 1);
		PlayerPrefs.SetInt("Language", 1);
		Pack("Crate");
		Emitter("Fire");
		iGUICode_OnlyBegin c = Play();
		// The default edition is Lite, whose save and load buttons stay passive.
		Assert.True(c.SaveButton.passive && c.LoadButton.passive);
		// Names are sorted because import order is not part of the check.
		Assert.Equal(new[] { "Metal", "Stone", "Wood" }, c.CustomTexture.Select(t => t.name).OrderBy(n => n));
		Assert.All(c.CustomTexture, t => Assert.Equal(4, t.width));
		Assert.EndsWith("Emitter/Fire.tb2e", c.EmitterURL.Single());
		// Same, not Equal: the game's icon list holds the very objects the LoadModels loader
		// keeps, with no copies.
		Assert.Same(GameObject.FindGameObjectWithTag("LoadModels").GetComponent<AssetsBundleLoadModels>().Icons.Single(), c.ImportModelsIcon.Single());
		// Labels start in English and turn Russian only some frames later, so the check waits 50
		// frames.
		Assert.Equal("Balloons", c.Balloons.label.text);
		Engine.Frames(50);
		Assert.Equal("Шарики", c.Balloons.label.text);
		Assert.Equal("Строительство", c.FunctionPanel.titles[0].text);
		// With no Emitter folder the game starts all the same, with no emitters.
		Engine.Reset();
		OpenMenu();
		// The folder is deleted after the menu and before Play, so the game scene's start is what
		// meets the missing folder.
		Directory.Delete(GamePath("Emitter"), true);
		Run("click Play");
		Engine.Frames(60);
		c = iGUICode_OnlyBegin.getInstance();
		Assert.Empty(c.EmitterURL);
		// The model icon still comes through, so a missing Emitter folder leaves model import
		// working.
		Assert.Single(c.ImportModelsIcon);
	}

	[Fact]
	public void G2_ToolButtonsPickToolShowNameTakeToolGunAndOpenTheirBox()
	{
		iGUICode_OnlyBegin c = Play();
		Run("tap Pause");
		// Each row holds the FunctionPanel tab, the button, the expected FunctionsWeapon.Function,
		// then the box that hides and the box that opens. Rows with three fields have no box.
		string[] rows = { "0 Balloons Balloons ConstructionBox BalloonsBox", "0 Dynamite Dynamite ConstructionBox DynamiteBox", "0 Scale Rotate ConstructionBox ScaleBox",
			"0 Remover Remover", "0 ThrusterButton Thruster ConstructionBox ThrusterBox", "0 Emitter Emitter ConstructionBox EmitterBox",
			"0 PhysicMaterials CreatePhysicMaterial ConstructionBox PhysicMaterialBox", "0 FixedJoints FixedJoints", "2 Colour Colour RenderBox ColourBox",
			"2 Trails Trails RenderBox TrailsBox", "2 TextureButton Textures RenderBox TextureBox", "3 NPCsSpawner NPCsSpawner WorldBox NPCsSpawnerBox" };
		foreach (string[] r in rows.Select(r => r.Split(' ')))
		{
			// Weapon 0 is selected before each click, so the later check shows that the click
			// itself switched to the tool gun.
			c.SwitchGuns.SelectWeapon(0);
			Run("set FunctionPanel " + r[0]);
			Assert.Equal("clicked " + r[1], Run("click " + r[1]));
			Assert.Equal(r[2], c.FunctionsWeapon.Function.ToString());
			Assert.Equal(Element<iGUIElement>(r[1]).label.text, c.FunctionTextPhone.text);
			// The first weapon is off and the second is on, so the click hands the player the tool
			// gun.
			Assert.Equal(new[] { false, true }, c.SwitchGuns.activeWeapon.Take(2).Select(g => g.activeSelf));
			if (r.Length == 3) continue;
			Assert.Equal(new[] { false, true }, new[] { Element<iGUIElement>(r[3]).enabled, Element<iGUIElement>(r[4]).enabled });
			// Each back button is the box name with Box replaced by Back, e.g. BalloonsBox gives
			// BalloonsBack, and it returns to the panel.
			Run("click " + r[4].Replace("Box", "Back"));
			Assert.Equal(new[] { true, false }, new[] { Element<iGUIElement>(r[3]).enabled, Element<iGUIElement>(r[4]).enabled });
		}
	}

	[Fact]
	public void G3a_G3c_G3j_ScaleColourAndPhysicMaterialChangeTheTarget()
	{
		Play();
		GameObject cube = GameObject.Find("Cube");
		// Y is never set, and the expected scale after Shoot has Y at 1: (2, 1, 0.5).
		Menu("click Scale", "set ScaleX 2", "set ScaleZ 0.5");
		Shoot("Cube");
		// The scaling runs over frames. After 100 frames it has finished and the cube's Scale flag
		// is back to false.
		Engine.Frames(100);
		Near(new Vector3(2, 1, 0.5f), cube.transform.localScale);
		Assert.False(cube.GetComponent<FunctionsGameObject>().Scale);
		Menu("click ScaleBack", "click PhysicMaterials", "set PhysicMaterialBounciness 0.7", "set PhysicMaterialFrictionCombine 2", "set PhysicMaterialBounceCombine 3");
		Shoot("Cube");
		PhysicMaterial m = cube.collider.material;
		// Friction is left at its default and is expected at 0.6 for both kinds; bounciness takes
		// the set 0.7.
		Assert.Equal(new[] { 0.6f, 0.6f, 0.7f }, new[] { m.dynamicFriction, m.staticFriction, m.bounciness });
		// Combine values 2 and 3 come out as Minimum for friction and Maximum for bounce.
		Assert.Equal(new[] { PhysicMaterialCombine.Minimum, PhysicMaterialCombine.Maximum }, new[] { m.frictionCombine, m.bounceCombine });
		Menu("set FunctionPanel 2", "click Colour", "set ColourColor 0,1,0");
		Shoot("Cube");
		Assert.Equal(new Color(0, 1, 0, 1), cube.renderer.material.color);
	}

	[Fact]
	public void G3b_BalloonTiedToTheTargetLiftsIt()
	{
		iGUICode_OnlyBegin c = Play();
		Rigidbody cube = Find<Rigidbody>("Cube");
		// BalloonsForce 1 is expected to give an upward force of 150.
		Menu("click Balloons", "set BalloonsForce 1");
		Shoot("Cube");
		Engine.Frames(5);
		Balloons b = Spawned("Balloons").GetComponent<Balloons>();
		Assert.Same(cube, b.objj);
		// The cube hangs from a hinge on BalloonsPoint, and the ppp joint ties the balloon to that
		// point with a maximum distance of 0.3.
		Assert.Same(cube, b.BalloonsPoint.GetComponent<HingeJoint>().connectedBody);
		Assert.Same(b.BalloonsPoint, b.ppp.connectedBody);
		Assert.Equal(0.3f, b.ppp.maxDistance, 4);
		Assert.Equal(150f, b.force.y);
		Assert.Equal(c.BalloonsColor.value, b.transform.Find("Mesh").renderer.material.color);
		// After only 5 frames the balloon is above 2.5 and still climbing, which shows the force
		// lifts it.
		Assert.True(b.transform.position.y > 2.5f && b.rigidbody.velocity.y > 0);
	}

	[Fact]
	public void G3d_DynamiteWaitsForItsKeyThenExplodesWithForceAndDamageInItsRadius()
	{
		Play();
		// Key indices are one below the key number, so DynamiteKey 2 is set off by Key3.
		Menu("click Dynamite", "set DynamiteDelay 0.1", "set DynamiteKey 2", "set DynamiteDamage 1");
		// The key panel is slid out so that the tap on Key3 reaches its button.
		OpenKeys();
		Shoot("Cube");
		GameObject dynamite = Spawned("Dynamite");
		// The 0.1 s delay is long past after 20 frames, yet the dynamite still exists, so it waits
		// for its key.
		Engine.Frames(20);
		Assert.True(dynamite);
		HealthControllerExample npc = Find<HealthControllerExample>("NPC");
		// The NPC is moved close to the cube so the blast reaches it.
		npc.transform.position = new Vector3(1.5f, 1, 5);
		Run("tap Key3");
		Engine.Frames(8);
		Assert.False(dynamite);
		Assert.True(npc.health <= 40);
		// The blast pushes the cube along +z, while the plank is expected to stay at rest.
		Assert.True(Find<Rigidbody>("Cube").velocity.z > 0);
		Assert.Equal(Vector3.zero, Find<Rigidbody>("Plank").velocity);
		// A dynamite that stays after its explosion explodes once.
		Engine.Frames(110);
		// The prefab is changed, so the next dynamite placed stays in the scene after it explodes.
		iGUICode_OnlyBegin.getInstance().FunctionsWeapon.DynamitePrefab.GetComponent<Dynamite>().DestroyObj = false;
		Shoot("Sphere");
		dynamite = Spawned("Dynamite");
		Run("tap Key3");
		Engine.Frames(8);
		Assert.True(dynamite);
		// Only one DynamiteExplosion exists, so the dynamite that stays explodes only once.
		Assert.Single(Object.FindObjectsOfType(typeof(DynamiteExplosion)));
	}

	[Fact]
	public void G3e_G3f_TrailsOnceAndReconfiguredTextureWithTilingAndOffset()
	{
		iGUICode_OnlyBegin c = Play();
		Transform cube = GameObject.Find("Cube").transform;
		Menu("set FunctionPanel 2", "click Trails", "set TrailsTextureDropDown 1");
		Shoot("Cube");
		// One frame lets the new trail be built before its settings are read.
		Run("frames 1");
		TrailRenderer trail = cube.Find("Trails").GetComponent<TrailRenderer>();
		// These are the default trail settings: time 5, start width 1, end width 0.25.
		Assert.Equal(new[] { 5f, 1f, 0.25f }, new[] { trail.time, trail.startWidth, trail.endWidth });
		Assert.Equal(c.TrailsTextureDropDown.options[1].text, trail.material.mainTexture.name);
		Menu("set TrailsLenght 0.2");
		Shoot("Cube");
		// The second shot reconfigures the existing trail, so there is exactly one Trails child,
		// now with time 2 for length 0.2.
		Assert.Equal(2f, cube.Cast<Transform>().Single(t => t.name == "Trails").GetComponent<TrailRenderer>().time, 4);
		Menu("click TrailsBack", "click TextureButton", "set TextureDropDown 2", "set TextureTilingX 3", "set TextureOffsetY 0.5");
		Shoot("Cube");
		Run("frames 1");
		Material m = cube.renderer.material;
		Assert.Equal(c.TextureDropDown.options[2].text, m.mainTexture.name);
		// Tiling X 3 keeps Y at 1, and offset Y 0.5 keeps X at 0.
		Assert.Equal(new[] { new Vector2(3, 1), new Vector2(0, 0.5f) }, new[] { m.mainTextureScale, m.mainTextureOffset });
	}

	[Fact]
	public void G3g_G3h_ThrusterPushesOnItsKeyAndLeavesWhenRemoverTakesItsBody()
	{
		Play();
		GameObject cube = GameObject.Find("Cube");
		// ThrusterForce 1 is stored as a force of 1000.
		Menu("click ThrusterButton", "set ThrusterForce 1");
		OpenKeys();
		Shoot("Cube");
		Thruster t = Spawned("Thruster").GetComponent<Thruster>();
		Assert.Same(cube.rigidbody, t.GetComponent<FixedJoint>().connectedBody);
		// With nothing changed, Push is Key1 and Pull is Key2.
		Assert.Equal(new[] { "Key1", "Key2", "1000" }, new[] { t.Push.vcName, t.Pull.vcName, t.Force.ToString() });
		Run("press Key1");
		Engine.Frames(3);
		// While Key1 is held, the particles run at speed -1, the sound plays and the thruster
		// moves along +z.
		Assert.Equal(-1f, t.Particles.startSpeed);
		Assert.True(t.audio.isPlaying);
		Near(new Vector3(0, 0, 1), t.rigidbody.velocity.normalized);
		Run("lift Key1");
		Engine.Frames(2);
		// Letting go of the key sets the particle speed back to 0.
		Assert.Equal(0f, t.Particles.startSpeed);
		Menu("click ThrusterBack", "click Remover");
		Shoot("Cube");
		// The Remover destroys the cube at once. The thruster fixed to it is gone within the next
		// 50 frames.
		Assert.False(cube);
		Engine.Frames(50);
		Assert.False(t);
	}

	[Fact]
	public void G3i_G3m_FixedJointsJoinTwoBodiesAndButtonsSitOnTheHitFace()
	{
		iGUICode_OnlyBegin c = Play();
		GameObject cube = GameObject.Find("Cube"), sphere = GameObject.Find("Sphere");
		Menu("click FixedJoints");
		Shoot("Cube");
		Shoot("Sphere");
		// Two shots make a pair of joints, one on each body, each pointing at the other body.
		Assert.Same(sphere.rigidbody, cube.GetComponent<FixedJoint>().connectedBody);
		Assert.Same(cube.rigidbody, sphere.GetComponent<FixedJoint>().connectedBody);
		// Buttons is chosen by setting Function directly, not through a menu button.
		c.FunctionsWeapon.Function = FunctionsWeapon.Functions.Buttons;
		Shoot("Cylinder");
		Transform button = GameObject.Find("Buttons(Clone)").transform;
		// The button sits on the face that was hit, at z 7.5, with its up along that face's normal
		// (0, 0, -1).
		Assert.Equal(7.5f, button.position.z, 4);
		Near(new Vector3(0, 0, -1), button.up);
	}

	[Fact]
	public void G3k_EmitterBuiltInOrLoadedFromItsFile()
	{
		Emitter("Fire");
		Play();
		Menu("click Emitter");
		// The built-in emitter goes to the hit point on the wall, at z -14.5.
		Shoot("Wall");
		Vector3 at = GameObject.Find("Emitter(Clone)").transform.position;
		Assert.Equal(-14.5f, at.z, 4);
		// The drop-down options are the emitter file names.
		Menu("set EmitterDropDown Fire.tb2e");
		Shoot("Wall");
		Transform fire = GameObject.Find("Fire.tb2e").transform;
		Assert.Equal("EmitterHolder(Clone)", fire.parent.name);
		// The loaded tree goes under a new EmitterHolder at the same spot as the built-in emitter.
		Assert.Equal(at, fire.position);
		Shoot("Wall");
		// Loading the file again gives a clone named Fire.tb2e(Clone), also under its own holder.
		Assert.Equal("EmitterHolder(Clone)", GameObject.Find("Fire.tb2e(Clone)").transform.parent.name);
	}

	[Fact]
	public void G3l_NPCSpawnerKeyTogglesOneEnemyASecondUpToTheCount()
	{
		Play();
		// NPCsSpawnerArray 2 sets the enemy count to 2. Drop-down index 3 gives key 4, following
		// the rule index plus one.
		Menu("set FunctionPanel 3", "click NPCsSpawner", "set NPCsSpawnerArray 2", "set NPCsSpawnerDropDown 3");
		OpenKeys();
		Shoot("Wall");
		SpawnerEnemy s = Spawned("NPCsSpawner").GetComponent<SpawnerEnemy>();
		Assert.Equal(new[] { 4, 2 }, new[] { s.Key, s.TotalCreateEnemy });
		Run("tap Key4");
		// Tapping the spawner's key switches it on and shows green; tapping again below shows red.
		Assert.Equal(Color.green, s.MeshColor.renderer.material.color);
		Engine.Frames(70);
		// One enemy appears within 70 frames, and the second after 150 more.
		Assert.Equal(1, Enemies());
		Engine.Frames(150);
		Assert.Equal(2, Enemies());
		Run("tap Key4");
		Assert.Equal(Color.red, s.MeshColor.renderer.material.color);
	}

	[Fact]
	public void G4_GridIconsSpawnTheirObjectsWhereThePlayerLooks()
	{
		Pack("Crate");
		Play();
		// The player looks at the cube, so every spawned object lands between z 3.5 and 6.
		Run("aim Cube");
		// Scroll items are named after their list with _index added, e.g. PrimitivesScroll_0 is
		// the first.
		Menu("set FunctionPanel 4", "click Primitives", "click PrimitivesScroll_0", "click PrimitivesBack", "click Ragdolls", "click RagdollScroll_0",
			"click RagdollBack", "click ImportModels", "click ImportModelsScroll_0", "set GameObjectPanel 1", "click NPCsStandart",
			"click NPCsStandartScroll_1", "set GameObjectPanel 2", "click VehicleStandart", "click VehicleStandartScroll_0");
		GameObject[] made = { Spawned("Primitives"), GameObject.Find("Ragdoll(Clone)"), GameObject.Find("Crate(Clone)"), GameObject.Find("Soldier(Clone)"), GameObject.Find("Car(Clone)") };
		Assert.All(made, g => Assert.InRange(g.transform.position.z, 3.5f, 6));
		Assert.Equal("Cube", made[0].renderer.material.name.Replace(" (Instance)", ""));
		// The imported model gets layer 11, a FunctionsGameObject and a rigidbody. The ragdoll
		// gets layer 14.
		Assert.True(made[2].layer == 11 && made[2].GetComponent<FunctionsGameObject>() && made[2].rigidbody);
		Assert.Equal(14, made[1].layer);
	}

	[Fact]
	public void G5_SpeedJumpAndFlyModeSetTheMotorAndTheFlyerFlies()
	{
		iGUICode_OnlyBegin c = Play();
		CharacterMotor motor = c.CharacterMotorPlayer;
		Menu("set FunctionPanel 1", "set FpsControllerSpeed 0.5", "set FpsControllerJump 0.4", "set FpsControllerFlyMode on");
		// Speed 0.5 gives a maximum forward speed of 15, jump 0.4 gives a base height of 2, and
		// fly mode sets gravity to 0.
		Assert.Equal(new[] { 15f, 2f, 0f }, new[] { motor.maxForwardSpeed, motor.baseHeight, motor.movement.gravity });
		Assert.False(motor.canControl);
		// One frame of Mouse Y input tilts the view before the flying touch.
		Run("axis Mouse Y 30");
		Run("frames 1");
		Run("axis Mouse Y 0");
		float y = motor.transform.position.y;
		// A touch at (160, 250) held for 10 frames is expected to raise the player by 3 to 6
		// units.
		Input.PlaceTouch(7, new Vector2(160, 250));
		Engine.Frames(10);
		Input.LiftTouch(7);
		Engine.Frames(10);
		Assert.InRange(motor.transform.position.y - y, 3, 6);
		Menu("set FpsControllerFlyMode off");
		// Leaving fly mode gives control back and sets gravity to 20.
		Assert.True(motor.canControl && motor.movement.gravity == 20);
	}

	[Fact]
	public void G6_LinkTabsSwitchBetweenTheTwoTabPanels()
	{
		iGUICode_OnlyBegin c = Play();
		Run("tap Pause");
		// Tab 4 of FunctionPanel switches to GameObjectPanel. Tab 3 of GameObjectPanel switches
		// back to FunctionPanel's first tab.
		Run("set FunctionPanel 4");
		Assert.Equal(new[] { false, true }, new[] { c.FunctionPanel.enabled, c.GameObjectPanel.enabled });
		Assert.Equal("clicked Primitives", Run("click Primitives"));
		Run("set GameObjectPanel 3");
		Assert.Equal(new[] { true, false }, new[] { c.FunctionPanel.enabled, c.GameObjectPanel.enabled });
		Assert.Equal(0, c.FunctionPanel.activePanel);
		Assert.Equal("clicked Balloons", Run("click Balloons"));
	}

	[Fact]
	public void G7_PauseButtonAndEscapePauseResumeResumesResetReloads()
	{
		iGUICode_OnlyBegin c = Play();
		Run("tap Pause");
		Run("tap Pause");
		// Even after the second tap the tool menu is open, the pause box is hidden, the look is
		// off and time is stopped.
		Assert.Equal(new[] { true, true, false, false }, new[] { c.root1.enabled, c.Box.enabled, c.PauseContainer.enabled, c.LookCamera.EnabledLook });
		Assert.Equal(0f, Time.timeScale);
		Run("key Escape");
		Assert.Equal(new[] { false, true }, new[] { c.root1.enabled, c.LookCamera.EnabledLook });
		Assert.Equal(1f, Time.timeScale);
		// Escape during play opens the pause container, not the tool box.
		Run("key Escape");
		Assert.Equal(new[] { true, false, true }, new[] { c.root1.enabled, c.Box.enabled, c.PauseContainer.enabled });
		Run("click ResumeButton");
		Assert.Equal(new[] { false, true }, new[] { c.root1.enabled, c.LookCamera.EnabledLook });
		Assert.Equal(1f, Time.timeScale);
		Run("key Escape");
		GameObject.Find("Cube").transform.position = Vector3.one;
		Run("click ResetButton");
		Engine.Frame();
		// Reset loads the scene again: there is a new instance, the cube is back at (0, 0.5, 6)
		// and time runs at 1.
		Assert.NotSame(c, iGUICode_OnlyBegin.getInstance());
		Assert.Equal(new Vector3(0, 0.5f, 6), GameObject.Find("Cube").transform.position);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void G8_SaveWritesDatedNamedLevelFile()
	{
		// Saving needs the Full edition, because Lite leaves the save button passive.
		iGUICode_OnlyBegin c = PlayFull();
		Run("key Escape");
		Run("click SaveButton");
		Run("set SaveName level1");
		Assert.Equal("clicked NewSaveButton", Run("click NewSaveButton"));
		string file = Directory.GetFiles(GamePath("Saves"), "*.tb2").Single();
		// The file name is six two-digit fields, then the typed name, then .tb2.
		Assert.Matches(@"^\d\d\.\d\d\.\d\d_\d\d\.\d\d\.\d\d_level1\.tb2$", Path.GetFileName(file));
		Assert.Contains("\"Cube\"", File.ReadAllText(file));
		// Look stays off after saving, since the pause menu is still open.
		Assert.False(c.LookCamera.EnabledLook);
	}

	[Fact]
	public void G9_LoadListsSavesAndAClickRestoresThatLevel()
	{
		PlayFull();
		Transform cube = GameObject.Find("Cube").transform;
		cube.position = new Vector3(1, 2, 3);
		Run("key Escape");
		Run("click SaveButton");
		Run("set SaveName a");
		Run("click NewSaveButton");
		cube.position = new Vector3(5, 5, 5);
		Run("click LoadButton");
		// LoadBox_0 is the first entry, and here the only save.
		Assert.Equal("clicked LoadBox_0", Run("click LoadBox_0"));
		Engine.Frames(3);
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Cube").transform.position);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void G10_ExitUnloadsBundlesDropsLoadModelsAndOpensMenu()
	{
		Pack("Crate");
		Play();
		GameObject loader = GameObject.FindGameObjectWithTag("LoadModels");
		AssetBundle bundle = loader.GetComponent<AssetsBundleLoadModels>().Bundles.Single();
		Run("key Escape");
		Run("click ExitButton");
		// After Exit the bundle no longer gives its Icon, so it has been unloaded.
		Assert.Null(bundle.Load("Icon"));
		Assert.Equal(1f, Time.timeScale);
		Engine.Frames(60);
		// Once the menu has loaded, the LoadModels object is destroyed.
		Assert.False(loader);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ThrusterPushAndPullNeverMatchAndTheEndsMoveInward()
	{
		iGUICode_OnlyBegin c = Play();
		Run("tap Pause");
		Run("click ThrusterButton");
		// All 81 pairs are set in turn, and the two keys never end on the same index.
		for (int pull = 0; pull < 9; pull++)
			for (int push = 0; push < 9; push++)
			{
				Run("set ThrusterPull " + pull);
				Run("set ThrusterPush " + push);
				Assert.NotEqual(c.ThrusterPull.selectedIndex, c.ThrusterPush.selectedIndex);
			}
		Run("set ThrusterPull 0");
		// A clash moves the key being set one step: pull 0 turns push 0 into 1 (Key2), pull 8
		// turns push 8 into 7, and push 7 turns pull 7 into 8.
		Assert.Equal("ThrusterPush = 1 Key2", Run("set ThrusterPush 0"));
		Run("set ThrusterPull 8");
		Assert.Equal("ThrusterPush = 7 Key8", Run("set ThrusterPush 8"));
		Assert.Equal("ThrusterPull = 8 Key9", Run("set ThrusterPull 7"));
		Run("set ThrusterPush 0");
		Assert.Equal("ThrusterPull = 1 Key2", Run("set ThrusterPull 0"));
	}

	[Fact]
	public void EmptySaveNameSavesNothing()
	{
		PlayFull();
		Run("key Escape");
		Run("click SaveButton");
		// The click still registers, but with no name no file is written.
		Assert.Equal("clicked NewSaveButton", Run("click NewSaveButton"));
		Assert.Empty(Directory.GetFiles(GamePath("Saves"), "*.tb2"));
	}

	[Fact]
	public void LoadListIsBuiltOnceAndRebuiltAfterANewSave()
	{
		iGUICode_OnlyBegin c = PlayFull();
		// The save is written directly, so the list has a file to show.
		LevelSerializer.SerializeLevelToFile("old", GamePath("Saves/"));
		Run("key Escape");
		for (int i = 0; i < 3; i++) Run("click LoadButton");
		// Three clicks give one entry, so the list is built once and not added to on each click.
		Assert.Equal(new[] { "old.tb2" }, Saves(c));
		File.Copy(GamePath("Saves/old.tb2"), GamePath("Saves/copy.tb2"));
		Run("click LoadButton");
		Run("click LoadButton");
		// A file copied in after the list was built stays out of it until the list is rebuilt.
		Assert.Equal(new[] { "old.tb2" }, Saves(c));
		Run("click SaveButton");
		Run("set SaveName new");
		Run("click NewSaveButton");
		// A new save empties the list, and the next Load click rebuilds it with all three files.
		Assert.Empty(Saves(c));
		Run("click LoadButton");
		// The dated prefix of the new save becomes _ so the name can be compared. Ordinal order
		// puts _ before lowercase letters.
		Assert.Equal(new[] { "_new.tb2", "copy.tb2", "old.tb2" }, Saves(c).Select(s => Regex.Replace(s, "^[0-9._]+_", "_")).OrderBy(s => s, System.StringComparer.Ordinal));
	}

	[Fact]
	public void LiteEditionSaveAndLoadButtonsArePassiveInTheGame()
	{
		iGUICode_OnlyBegin c = Play();
		Run("key Escape");
		// In Lite both buttons refuse the click and neither box opens.
		Assert.Equal("SaveButton is hidden or passive", Run("click SaveButton"));
		Assert.Equal("LoadButton is hidden or passive", Run("click LoadButton"));
		Assert.False(c.SaveBox.enabled || c.LoadBox.enabled);
	}

	// The game scene of the Full edition: its Version is set before its Start runs.
	static iGUICode_OnlyBegin PlayFull()
	{
		OpenMenu();
		Run("click Play");
		// One frame loads the scene, so its instance exists before Version is set. The other 59
		// make up the 60 frames that Play waits.
		Engine.Frame();
		iGUICode_OnlyBegin.getInstance().Version = iGUICode_OnlyBegin.TypeGame.Full;
		Engine.Frames(59);
		return iGUICode_OnlyBegin.getInstance();
	}

	// Opens the tool menu, runs the commands (each must take) and closes the menu.
	static void Menu(params string[] commands)
	{
		Run("tap Pause");
		// A reply that contains hidden, did not or error fails the test.
		foreach (string s in commands) Assert.DoesNotMatch("hidden|did not|error", Run(s));
		Run("key Escape");
	}

	/// <summary>
	/// Vector3 == allows a small tolerance, unlike exact Equal, for positions and directions that
	/// come from physics.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, expected + " != " + actual); }

	static void Shoot(string target)
	{
		Run("aim " + target);
		Run("tap Fire");
	}

	// Slides the key panel (Key1..Key9) on screen.
	static void OpenKeys()
	{
		Run("tap KeysButton");
		Engine.Frames(60);
	}

	/// <summary>
	/// Placed tools are named prefix plus digits, e.g. Dynamite3. The last match in LiveObjects is
	/// taken.
	/// </summary>
	static GameObject Spawned(string prefix) { return Engine.LiveObjects().Last(g => Regex.IsMatch(g.name, "^" + prefix + "[0-9]+$")); }
	static int Enemies() { return Engine.LiveObjects().Count(g => g.name == "Zombie(Clone)" || g.name == "Soldier(Clone)"); }
	static string[] Saves(iGUICode_OnlyBegin c) { return c.LoadBox.GetComponentsInChildren<iGUIButton>().Select(b => b.label.text).ToArray(); }

	static void Pack(string name)
	{
		Directory.CreateDirectory(GamePath("Models"));
		// The pack holds a single empty Icon.png entry, unlike the packs in MenuTests, which hold
		// real image bytes.
		using (ZipArchive zip = ZipFile.Open(GamePath("Models/" + name + ".tb2m"), ZipArchiveMode.Create)) zip.CreateEntry("Icon.png");
	}

	// An emitter file: a saved object tree whose root is named after the file.
	static void Emitter(string name)
	{
		Directory.CreateDirectory(GamePath("Emitter"));
		// The root is named after the file, and G3k finds the placed emitter by that name.
		File.WriteAllText(GamePath("Emitter/" + name + ".tb2e"),
			"{\"objects\":[{\"id\":\"e\",\"name\":\"" + name + ".tb2e\",\"tag\":\"Untagged\",\"layer\":0,\"active\":true,\"components\":[]}]}");
	}
}
