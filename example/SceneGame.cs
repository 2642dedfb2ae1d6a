// The game scene "OnlyBegin" as Unity's scene file held it: props, the player with its weapons, the on-screen
// controls, a car, an NPC, the prefabs the tools spawn and the iGUI tool menu (art is blank).
using UnityEngine;
using iGUI;

public static partial class Scenes
{
	// A 64 x 64 on-screen button centred on its viewport position.
	static readonly Rect Square = new Rect(-32, -32, 64, 64);
	static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f, 1);
	/// <summary>
	/// These nine names are both the vcName of the Key1..Key9 buttons and the options of the key
	/// drop-downs, so option index 0, "Key1", is the button that also stands for KeyCode.Alpha1.
	/// </summary>
	static readonly string[] KeyNames = { "Key1", "Key2", "Key3", "Key4", "Key5", "Key6", "Key7", "Key8", "Key9" };

	/// <summary>
	/// Builds the whole scene in one pass: objects first, then the fields that join them. The order
	/// matters where one part reads another, as ToolPrefabs must fill the spawner prefab before the
	/// iGUI code takes its enemy list.
	/// </summary>
	static void OnlyBegin()
	{
		// The world: ground, props the tools work on (layer 11), a wall hiding the NPC, the spawn point.
		GameObject ground = new GameObject("Ground");
		ground.tag = "ground";
		// A box 1 high centred at y -0.5 puts the ground's top face at y 0, where the props, the
		// spawn and the player stand.
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		Paint(ground, new Color(0.35f, 0.5f, 0.3f, 1));
		Prop("Cube", new Vector3(0, 0.5f, 6), false, new Color(0.8f, 0.3f, 0.2f, 1));
		Prop("Sphere", new Vector3(3, 0.5f, 8), true, new Color(0.2f, 0.4f, 0.8f, 1));
		Prop("Cylinder", new Vector3(-3, 0.5f, 8), false, new Color(0.8f, 0.8f, 0.2f, 1));
		// Scaled 3 x 0.2 x 1, the plank is a flat board; centred 0.1 up, half its 0.2 height lies
		// above y 0.
		Prop("Plank", new Vector3(0, 0.1f, 11), false, new Color(0.6f, 0.4f, 0.2f, 1)).transform.localScale = new Vector3(3, 0.2f, 1);
		GameObject wall = new GameObject("Wall");
		wall.transform.position = new Vector3(-10, 1.5f, -15);
		// At 8 x 3 x 1 and centred at y 1.5, the wall spans y 0 to 3.
		wall.AddComponent<BoxCollider>().size = new Vector3(8, 3, 1);
		Paint(wall, Grey);
		GameObject spawn = new GameObject("Spawn");
		spawn.tag = "Spawn";
		spawn.transform.position = new Vector3(0, 1, 0);

		// The player: motor, controllers, the target point the NPCs aim at, a body for the walk animations.
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		// The player starts at the same position as the Spawn object.
		player.transform.position = new Vector3(0, 1, 0);
		player.AddComponent<CharacterController>();
		CharacterMotor motor = player.AddComponent<CharacterMotor>();
		FPSInputController input = player.AddComponent<FPSInputController>();
		FPSController fps = player.AddComponent<FPSController>();
		FlyFPS fly = player.AddComponent<FlyFPS>();
		player.AddComponent<AudioSource>();
		FPSDragObject drag = player.AddComponent<FPSDragObject>();
		AnimationPlayer walk = player.AddComponent<AnimationPlayer>();
		player.AddComponent<UniqueIdentifier>();
		Child(player, "TargetPoint", new Vector3(0, 0.5f, 0)).AddComponent<TargetPointBehaviour>();
		// Clips returns the Animation it was given, so the Body's Animation, with its five clips
		// set to play once, becomes the walk target.
		walk.animationTarget = Clips(Child(player, "Body", Vector3.zero).AddComponent<Animation>(), "Idle", "Run", "WalkBack", "RunRight", "RunLeft");
		walk.character = player.GetComponent<CharacterController>();

		GameObject eyes = Child(player, "PlayerCamera", new Vector3(0, 0.9070835f, 0));
		// MainCamera is the tag Camera.main looks for, and the aim command turns Camera.main.
		eyes.tag = "MainCamera";
		Camera cam = eyes.AddComponent<Camera>();
		cam.fieldOfView = 70;
		eyes.AddComponent<AudioListener>();
		TouchLook look = eyes.AddComponent<TouchLook>();
		eyes.AddComponent<HeadBobber>();
		GameObject point = Child(eyes, "GravityPoint", new Vector3(0, 0, 5.5f));
		// A kinematic body 5.5 ahead of the camera; the gravity gun later gets the FixedJoint
		// added to it as its Point.
		point.AddComponent<Rigidbody>().isKinematic = true;

		// The on-screen controls of the player (tag GUIController): joystick, Fire, Jump, Reload, Aim, the
		// gravity gun's buttons (moved on screen by the scripts) and the slide-out gun menu.
		GameObject controls = new GameObject("GUIController");
		controls.tag = "GUIController";
		// Pad gives the object zero scale, so the joystick is just its inset: 192 pixels square,
		// starting 64 pixels in from the bottom left corner.
		GameObject stick = Pad("Joystick", controls, Vector3.zero, new Rect(64, 64, 192, 192));
		VCAnalogJoystickGuiTexture joystick = stick.AddComponent<VCAnalogJoystickGuiTexture>();
		VCButtonGuiTexture fire = Vc("Fire", controls, new Vector3(0.9f, 0.3f, 0), Square);
		VCButtonGuiTexture jump = Vc("Jump", controls, new Vector3(0.9f, 0.12f, 0), Square);
		// Viewport positions of 10.5 and 5.5 lie outside the 0 to 1 screen, so these five buttons
		// start unseen; their AtCentre insets say where they appear once moved to the centre.
		VCButtonGuiTexture reload = Vc("Reload", controls, new Vector3(10.5f, 10.5f, 10), AtCentre(1000, 216));
		VCButtonGuiTexture aim = Vc("Aim", controls, new Vector3(10.5f, 10.5f, 10), AtCentre(1000, 330));
		VCButtonGuiTexture addForce = Vc("AddForce", controls, new Vector3(5.5f, 0.5f, 0), AtCentre(1152, 330));
		VCButtonGuiTexture kinematic = Vc("Kinematic", controls, new Vector3(5.5f, 0.5f, 0), AtCentre(1152, 444));
		VCButtonGuiTexture rotateMode = Vc("RotateMode", controls, new Vector3(5.5f, 0.5f, 0), AtCentre(1000, 444));
		GameObject use = Pad("Use", controls, new Vector3(0.78f, 0.12f, 0), Square);
		TouchBool useKey = use.AddComponent<TouchBool>();
		// The Use pad stands for the E key, and the drag script takes it as its Fire button.
		useKey.Key = KeyCode.E;
		useKey.Colors = true;
		VCButtonGuiTexture gunsButton = Vc("Guns", controls, new Vector3(0.04f, 0.92f, 0), Square);
		GunsGui guns = gunsButton.gameObject.AddComponent<GunsGui>();
		GameObject gunsPanel = new GameObject("GunsPanel");
		gunsPanel.transform.parent = controls.transform;
		gunsPanel.transform.position = guns.CloseVector;
		VCButtonGuiTexture[] gunButtons = new VCButtonGuiTexture[8];
		string[] gunNames = { "GravityGun", "FunctionGun", "Deagle", "MP5A4", "M87T", "SWT25", "BlaserR93", "RPGS" };
		for (int i = 0; i < 8; i++)
		{
			// Buttons step 0.07 across from 0.1, so GravityGunButton sits at 0.1 and RPGSButton at
			// 0.59, all at height 0.92, with their textures off.
			gunButtons[i] = Vc(gunNames[i] + "Button", gunsPanel, new Vector3(0.1f + 0.07f * i, 0.92f, 0), Square);
			// Vc set vcName to the object name; this replaces it with the bare gun name, so the
			// object GravityGunButton has vcName GravityGun.
			gunButtons[i].vcName = gunNames[i];
			gunButtons[i].guiTexture.enabled = false;
		}

		// Buttons that stay while driving: pause, the key panel (the keys are the VC buttons Key1..Key9 that
		// dynamite, thrusters and NPC spawners listen to), and the scope overlay of the sniper guns.
		VCButtonGuiTexture pause = Vc("Pause", null, new Vector3(0.95f, 0.92f, 0), Square);
		VCButtonGuiTexture keysButton = Vc("KeysButton", null, new Vector3(0.04f, 0.78f, 0), Square);
		KeysManager keys = keysButton.gameObject.AddComponent<KeysManager>();
		keys.KeysGameObject = new GameObject("KeysGameObject");
		keys.KeysGameObject.transform.position = keys.CloseVector;
		TouchBool[] keyPads = new TouchBool[9];
		for (int i = 0; i < 9; i++)
		{
			// The key pads use the same 0.07 step at height 0.78, are named Key1 to Key9, and have
			// their textures off.
			VCButtonGuiTexture k = Vc(KeyNames[i], keys.KeysGameObject, new Vector3(0.1f + 0.07f * i, 0.78f, 0), Square);
			k.guiTexture.enabled = false;
			keyPads[i] = k.gameObject.AddComponent<TouchBool>();
			// KeyCode.Alpha1 + i counts up the number-row keys: Key1 is Alpha1 and Key9 is Alpha9.
			keyPads[i].Key = KeyCode.Alpha1 + i;
			keyPads[i].TouchUp = true;
			keyPads[i].TouchDown = true;
		}
		keys.Key1 = keyPads[0]; keys.Key2 = keyPads[1]; keys.Key3 = keyPads[2]; keys.Key4 = keyPads[3]; keys.Key5 = keyPads[4];
		keys.Key6 = keyPads[5]; keys.Key7 = keyPads[6]; keys.Key8 = keyPads[7]; keys.Key9 = keyPads[8];
		keys.KeysButton = keysButton;
		GameObject scope = Pad("SniperScope", null, new Vector3(0.5f, 0.5f, 0), new Rect(0, 0, 0, 0));
		// Unlike Pad's zero scale, x and y scale are 1 with a zero inset; the texture stays off,
		// and the two sniper guns take it as their sniperAimTexture.
		scope.transform.localScale = new Vector3(1, 1, 0);
		scope.guiTexture.enabled = false;

		// The car's buttons (tag GUIVehicles): off screen until the player gets in.
		GameObject vehicleButtons = new GameObject("GUIVehicles");
		vehicleButtons.tag = "GUIVehicles";
		// Children sit relative to this y of 5.5, so Left's local (0.3, 0.3) puts it at (0.3,
		// 5.8), above the screen.
		vehicleButtons.transform.position = new Vector3(0, 5.5f, 0);
		Vc("Left", vehicleButtons, new Vector3(0.3f, 0.3f, 0), Square);
		Vc("Right", vehicleButtons, new Vector3(0.4f, 0.3f, 0), Square);
		Vc("Stop", vehicleButtons, new Vector3(0.5f, 0.18f, 0), Square);
		Vc("Forward", vehicleButtons, new Vector3(0.6f, 0.38f, 0), Square);
		Vc("Back", vehicleButtons, new Vector3(0.6f, 0.2f, 0), Square);
		// After Vc, the enter button is moved to world (0.5, -5, 0), below the screen, with an
		// inset for a centre at pixel (640, 480).
		Vc("EnterOuputCar", vehicleButtons, Vector3.zero, AtCentre(640, 480)).transform.position = new Vector3(0.5f, -5, 0);

		// The iGUI root: the tool menu and the pause menu (its elements are made by its Awake).
		GameObject ui = new GameObject("root1");
		ui.tag = "IGUI";
		iGUICode_OnlyBegin code = ui.AddComponent<iGUICode_OnlyBegin>();
		ui.AddComponent<iGUIRoot>();
		code.pathEditor = GameFolder;
		code.pathAndroid = GameFolder;
		// Read once while the scene is built, so a platform command changes this only for scenes
		// built after it.
		code.KeyBoard = Application.platform != RuntimePlatform.Android;

		// Weapons under the camera; SwitchGun shows one of them (slots in GunsGui order).
		GameObject holder = Child(eyes, "Weapons", Vector3.zero);
		SwitchGun switchGun = holder.AddComponent<SwitchGun>();
		GunBobber bobber = holder.AddComponent<GunBobber>();
		bobber.Joystick = joystick;
		bobber.Player = player;

		GameObject gravityGun = Child(holder, "GravityGun", new Vector3(0.3f, -0.3f, 0.6f));
		GravityGun gravity = gravityGun.AddComponent<GravityGun>();
		gravity.Line = gravityGun.AddComponent<LineRenderer>();
		gravity.Line.enabled = false;
		gravity.PointGun = Child(gravityGun, "PointGun", new Vector3(0, 0, 0.5f));
		gravity.Point = point.AddComponent<FixedJoint>();
		gravity.PlayerCamera = cam;
		gravity.LookCamera = look;
		gravity.Fire = fire;
		gravity.AddForce = addForce;
		gravity.Kinematic = kinematic;
		gravity.DisableCamera = rotateMode;

		GameObject toolGun = Child(holder, "ToolGun", new Vector3(0.3f, -0.3f, 0.6f));
		FunctionsWeapon tool = toolGun.AddComponent<FunctionsWeapon>();
		toolGun.AddComponent<AudioSource>().clip = Clip("ToolGunShot");
		tool.Fire = fire;
		tool.MainCamera = cam;
		tool.IGUI = code;
		// ToolPrefabs fills the tool's prefab fields, among them NPCsSpawnerPrefab, whose enemy
		// list the iGUI code takes further down; it must run first.
		ToolPrefabs(tool);
		TextMesh phoneText = Child(toolGun, "PhoneText", new Vector3(0, 0.1f, 0)).AddComponent<TextMesh>();
		TextMesh phoneName = Child(toolGun, "PhoneName", new Vector3(0, 0.15f, 0)).AddComponent<TextMesh>();

		// One ground particle prefab and one impact particle prefab are shared by all six
		// firearms.
		GameObject groundParticle = Engine.Prefab(Particles("GroundParticle"));
		GameObject impactParticle = Engine.Prefab(Particles("ImpactParticle"));
		GameObject[] slots = new GameObject[8];
		slots[0] = gravityGun;
		slots[1] = toolGun;
		// Parallel tables for the six firearms gunNames[2..7]. For example, MP5A4 at i = 1 is a
		// Machinegun with damage 10, rate 0.1 and 30 bullets a clip, and RPGS at i = 5 is the
		// Launcher with 100, 1.5 and 1.
		Pistol.ModeGun[] modes = { Pistol.ModeGun.Pistol, Pistol.ModeGun.Machinegun, Pistol.ModeGun.Shotgun, Pistol.ModeGun.Pistol, Pistol.ModeGun.Pistol, Pistol.ModeGun.Launcher };
		float[] damages = { 25, 10, 12, 60, 90, 100 }, rates = { 0.3f, 0.1f, 0.8f, 1, 1.2f, 1.5f };
		int[] clips = { 7, 30, 8, 10, 5, 1 };
		for (int i = 0; i < 6; i++)
		{
			GameObject g = Child(holder, gunNames[i + 2], new Vector3(0.3f, -0.3f, 0.6f));
			Pistol gun = g.AddComponent<Pistol>();
			gun.TypeOfGun = modes[i];
			gun.damage = damages[i];
			gun.fireRate = rates[i];
			gun.bulletsPerClip = clips[i];
			gun.FireButton = fire;
			gun.ReloadButton = reload;
			gun.Aim = aim;
			gun.PlayerCamera = cam;
			gun.IGUI = code;
			gun.SourceSound = g.AddComponent<AudioSource>();
			gun.FireSound = Clip(gunNames[i + 2] + "Fire");
			gun.ReloadSound = Clip(gunNames[i + 2] + "Reload");
			gun.GroundParticle = groundParticle;
			gun.ImpactParticle = impactParticle;
			// ~(1 << 2) has every bit set but bit 2, so the mask takes in every layer except layer
			// 2.
			gun.Mask = ~(1 << 2);
			Animation clipsOf = Clips(g.AddComponent<Animation>(), "Fire", "Reload");
			// Entries 3 and 4 are M87T and SWT25; they get sniper aim, two more reload clips, a
			// disabled sniper camera, a PointCam and the shared scope texture.
			if (i == 3 || i == 4)
			{
				gun.sniperAim = gun.Sniper = true;
				Clips(clipsOf, "Reload_1_3", "Reload_3_3");
				GameObject sniperCamera = Child(g, "SniperCamera", new Vector3(0, 0.1f, 0));
				gun.sniperCamera = sniperCamera.AddComponent<Camera>();
				gun.sniperCamera.enabled = false;
				gun.PointCam = Child(g, "PointCam", new Vector3(0, 0.1f, 0));
				gun.sniperAimTexture = scope.guiTexture;
			}
			// Only RPGS, the last entry, has Launcher mode, so only it gets a muzzle point and a
			// rocket with a 0.1 sphere collider and a Rigidbody.
			if (modes[i] == Pistol.ModeGun.Launcher)
			{
				gun.MuzzlePoint = Child(g, "MuzzlePoint", new Vector3(0, 0, 0.6f)).transform;
				GameObject rocket = new GameObject("Rocket");
				rocket.AddComponent<SphereCollider>().radius = 0.1f;
				Paint(rocket, Grey);
				gun.RocketLauncher = rocket.AddComponent<Rigidbody>();
				Engine.Prefab(rocket);
			}
			slots[i + 2] = g;
		}
		// Both weapon fields get the same array in gunNames order, with the gravity gun in slot 0
		// and the tool gun in slot 1.
		switchGun.activeWeapon = slots;
		switchGun.weapons = slots;
		switchGun.Reload = reload.guiTexture;

		guns.GunsGameObject = gunsPanel;
		guns.Guns = gunsButton;
		// The GunsGui fields take the eight panel buttons in gunNames order.
		guns.GravityGun = gunButtons[0]; guns.FunctionGun = gunButtons[1]; guns.Deagle = gunButtons[2]; guns.MP5A4 = gunButtons[3];
		guns.M87T = gunButtons[4]; guns.SWT25 = gunButtons[5]; guns.BlaserR93 = gunButtons[6]; guns.RPGS = gunButtons[7];
		guns.Switchs = switchGun;

		// The player's scripts.
		look.moveJoystick = stick.guiTexture;
		look.player = player;
		look.motor = motor;
		look.DisableCamera = rotateMode;
		input.Joystick = joystick;
		input.Jump = jump;
		fly.LookCamera = look;
		fly.Joystick = joystick;
		drag.Fire = useKey;
		fps.hitCrosshairTexture = Blank("HitCrosshair");
		fps.DamageSound = Clip("Damage");
		fps.MainCamera = cam;
		fps.SwitchGun = switchGun;
		fps.GUIController = controls.transform;
		fps.IGUI = code;
		fps.Joystick = stick.transform;
		GameObject dead = new GameObject("DeadCamera");
		dead.AddComponent<Camera>().fieldOfView = 70;
		dead.AddComponent<AudioListener>();
		// A dead-view camera with fieldOfView 70, like the player's, and a DeadCamera timer of 3,
		// made a prefab and handed to FPSController as dead.
		dead.AddComponent<DeadCamera>().timer = 3;
		fps.dead = Engine.Prefab(dead);

		GameObject manager = new GameObject("GameManager");
		GameManager gm = manager.AddComponent<GameManager>();
		gm.Button = pause;
		gm.IGUI = code;
		gm.MainCam = look;
		gm.NamePhone = phoneName;
		gm.FotoSound = Clip("Photo");
		gm.SourceSound = manager.AddComponent<AudioSource>();

		// A car and an NPC in the scene, and the objects of the spawn grids.
		Car("Car", new Vector3(8, 0.6f, 3));
		Npc("NPC", new Vector3(-40, 1, -60));
		code.FunctionTextPhone = phoneText;
		code.FunctionsWeapon = tool;
		code.SwitchGuns = switchGun;
		code.LookCamera = look;
		code.CharacterMotorPlayer = motor;
		// Spawnable primitives come from the same Prop helper, white and at the origin, in the
		// order of their icons: cube, sphere, cylinder.
		code.PrimitivesObjects = new[] {
			Engine.Prefab(Prop("Cube", Vector3.zero, false, Color.white)),
			Engine.Prefab(Prop("Sphere", Vector3.zero, true, Color.white)),
			Engine.Prefab(Prop("Cylinder", Vector3.zero, false, Color.white)) };
		code.PrimitivesObjectsIcon = new Texture[] { Blank("CubeIcon"), Blank("SphereIcon"), Blank("CylinderIcon") };
		// The NPC list is the spawner prefab's own Enemys array, Zombie then Soldier, matching the
		// two icons.
		code.NPCsStandartObjects = tool.NPCsSpawnerPrefab.GetComponent<SpawnerEnemy>().Enemys;
		code.NPCsStandartObjectsIcon = new Texture[] { Blank("ZombieIcon"), Blank("SoldierIcon") };
		// Three car prefabs, AWD by default, then FWD and RWD, in the order of their icons.
		code.VehiclesStandart = new[] { Engine.Prefab(Car("Car", Vector3.zero)), Engine.Prefab(Car("CarFWD", Vector3.zero, VehicleBehaviourScripts.EventDrive.FWD)),
			Engine.Prefab(Car("CarRWD", Vector3.zero, VehicleBehaviourScripts.EventDrive.RWD)) };
		code.VehiclesStandartIcon = new Texture[] { Blank("CarIcon"), Blank("CarFWDIcon"), Blank("CarRWDIcon") };
		code.RagdollModels = new[] { Engine.Prefab(Ragdoll()) };
		code.RagdollModelsTexture = new Texture[] { Blank("RagdollIcon") };

		// FlushAwake runs once every object above is made and wired; ToolMenu, which works on the
		// iGUI elements, comes after it.
		Engine.FlushAwake();
		ToolMenu(code);
	}

	// The iGUI layout: the widgets placed in their boxes, boxes hidden, options, titles, labels and starting values.
	static void ToolMenu(iGUICode_OnlyBegin c)
	{
		// These five panels are new objects made here and are placed with Inside like the code's
		// own elements.
		iGUIPanel objectsLink = NewPanel("GameObjectsLinkPanel"), modelsPanel = NewPanel("ModelsPanel"), npcsPanel = NewPanel("NPCsPanel");
		iGUIPanel vehiclesPanel = NewPanel("VehiclesPanel"), functionsLink = NewPanel("FunctionsLinkPanel");
		Inside(c.Box, c.FunctionPanel, c.GameObjectPanel);
		Inside(c.FunctionPanel, c.ConstructionPanel, c.FpsControllerPanel, c.RenderPanel, c.WorldPanel, objectsLink);
		Inside(c.GameObjectPanel, modelsPanel, npcsPanel, vehiclesPanel, functionsLink);

		Inside(c.ConstructionPanel, c.ConstructionBox, c.BalloonsBox, c.DynamiteBox, c.ScaleBox, c.ThrusterBox, c.EmitterBox, c.PhysicMaterialBox);
		Inside(c.ConstructionBox, c.Balloons, c.Dynamite, c.Scale, c.Remover, c.ThrusterButton, c.Emitter, c.PhysicMaterials, c.FixedJoints);
		Inside(c.BalloonsBox, c.BalloonsBack, c.BalloonsRopeLenght, c.BalloonsForce, c.BalloonsColor);
		Inside(c.DynamiteBox, c.DynamiteBack, c.DynamiteKey, c.DynamiteDamage, c.DynamiteDelay);
		Inside(c.ScaleBox, c.ScaleBack, c.ScaleX, c.ScaleY, c.ScaleZ);
		Inside(c.ThrusterBox, c.ThrusterBack, c.ThrusterPush, c.ThrusterPull, c.ThrusterForce, c.ThrusterSound, c.ThrusterToogleOn);
		Inside(c.EmitterBox, c.EmitterBack, c.EmitterDropDown);
		Inside(c.PhysicMaterialBox, c.PhysicMaterialBack, c.PhysicMaterialFrictionCombine, c.PhysicMaterialBounceCombine, c.PhysicMaterialDynamicFriction,
			c.PhysicMaterialStaticFriction, c.PhysicMaterialDynamicFriction2, c.PhysicMaterialStaticFriction2, c.PhysicMaterialBounciness,
			c.PhysicMaterialfrictionDirection2X, c.PhysicMaterialfrictionDirection2Y, c.PhysicMaterialfrictionDirection2Z);
		Inside(c.FpsControllerPanel, c.FpsControllerSpeed, c.FpsControllerJump, c.FpsControllerFlyMode);
		Inside(c.RenderPanel, c.RenderBox, c.ColourBox, c.TrailsBox, c.TextureBox);
		Inside(c.RenderBox, c.Colour, c.Trails, c.TextureButton);
		Inside(c.ColourBox, c.ColourBack, c.ColourColor);
		Inside(c.TrailsBox, c.TrailsBack, c.TrailsLenght, c.TrailsStartSize, c.TrailsEndSize, c.TrailsTextureDropDown);
		Inside(c.TextureBox, c.TextureBack, c.TextureDropDown, c.TextureTilingX, c.TextureTilingY, c.TextureOffsetX, c.TextureOffsetY);
		Inside(c.WorldPanel, c.WorldBox, c.NPCsSpawnerBox);
		Inside(c.WorldBox, c.NPCsSpawner);
		Inside(c.NPCsSpawnerBox, c.NPCsSpawnerBack, c.NPCsSpawnerArray, c.NPCsSpawnerDropDown);

		// The Ragdolls element is looked up by name, then placed in ModelBox and labelled like the
		// rest.
		iGUIElement ragdolls = iGUIRoot.FindElement("Ragdolls");
		Inside(modelsPanel, c.ModelBox, c.PrimitivesContainer, c.ImportModelsContainer, c.RagdollContainer);
		Inside(c.ModelBox, c.Primitives, c.ImportModels, ragdolls);
		Inside(c.PrimitivesContainer, c.PrimitivesBack, c.PrimitivesScroll);
		Inside(c.ImportModelsContainer, c.ImportModelsBack, c.ImportModelsScroll);
		Inside(c.RagdollContainer, c.Ragdoll, c.RagdollBack, c.RagdollScroll);
		Inside(npcsPanel, c.NPCsBox, c.NPCsStandartContainer);
		Inside(c.NPCsBox, c.NPCsStandart);
		Inside(c.NPCsStandartContainer, c.NPCsStandartBack, c.NPCsStandartScroll);
		Inside(vehiclesPanel, c.VehiclesBox, c.VehicleStandartContainer);
		Inside(c.VehiclesBox, c.VehicleStandart);
		Inside(c.VehicleStandartContainer, c.VehicleStandartBack, c.VehicleStandartScroll);

		Inside(c.PauseContainer, c.ResumeButton, c.ResetButton, c.SaveButton, c.LoadButton, c.ExitButton, c.SaveBox, c.LoadBox);
		Inside(c.SaveBox, c.SaveName, c.NewSaveButton);

		// Each listed box, container and panel starts hidden, Box and GameObjectPanel among them,
		// and root1 is switched off as well.
		Hide(c.BalloonsBox, c.DynamiteBox, c.ScaleBox, c.ThrusterBox, c.EmitterBox, c.PhysicMaterialBox, c.ColourBox, c.TrailsBox, c.TextureBox,
			c.NPCsSpawnerBox, c.PrimitivesContainer, c.ImportModelsContainer, c.RagdollContainer, c.NPCsStandartContainer, c.VehicleStandartContainer,
			c.SaveBox, c.LoadBox, c.PauseContainer, c.Box, c.GameObjectPanel, c.ComingSoon);
		c.root1.enabled = false;

		// Title order gives the tab index: in FunctionPanel 0 is Construction and 4 is Objects, in
		// GameObjectPanel 0 is Models and 3 is Functions; activePanel 0 opens the first tab of
		// each.
		foreach (string t in new[] { "Construction", "Player", "Render", "World", "Objects" }) c.FunctionPanel.titles.Add(new iGUIContent(t));
		foreach (string t in new[] { "Models", "NPCs", "Vehicles", "Functions" }) c.GameObjectPanel.titles.Add(new iGUIContent(t));
		c.FunctionPanel.activePanel = 0;
		c.GameObjectPanel.activePanel = 0;

		// Four drop-downs list KeyNames, so index i is the button Key(i + 1).
		Options(c.ThrusterPush, KeyNames);
		Options(c.ThrusterPull, KeyNames);
		Options(c.DynamiteKey, KeyNames);
		Options(c.NPCsSpawnerDropDown, KeyNames);
		Options(c.EmitterDropDown, "Built-in");
		// The combine options keep this order: index 0 Average, 1 Multiply, 2 Minimum, 3 Maximum.
		Options(c.PhysicMaterialFrictionCombine, "Average", "Multiply", "Minimum", "Maximum");
		Options(c.PhysicMaterialBounceCombine, "Average", "Multiply", "Minimum", "Maximum");

		// Every Back button gets the same label.
		Label("Back", c.BalloonsBack, c.DynamiteBack, c.ScaleBack, c.ThrusterBack, c.EmitterBack, c.PhysicMaterialBack, c.ColourBack, c.TrailsBack,
			c.TextureBack, c.NPCsSpawnerBack, c.PrimitivesBack, c.ImportModelsBack, c.RagdollBack, c.NPCsStandartBack, c.VehicleStandartBack);
		Label("Balloons", c.Balloons); Label("Dynamite", c.Dynamite); Label("Rotate", c.Scale); Label("Remover", c.Remover);
		Label("Thruster", c.ThrusterButton); Label("Emitter", c.Emitter, c.EmitterDropDown); Label("Physic material", c.PhysicMaterials);
		Label("Fixed joints", c.FixedJoints); Label("Rope length", c.BalloonsRopeLenght); Label("Force", c.BalloonsForce, c.ThrusterForce);
		Label("Colour", c.BalloonsColor, c.Colour, c.ColourColor); Label("Key", c.DynamiteKey, c.NPCsSpawnerDropDown);
		Label("Damage", c.DynamiteDamage); Label("Delay", c.DynamiteDelay); Label("X", c.ScaleX); Label("Y", c.ScaleY); Label("Z", c.ScaleZ);
		Label("Push", c.ThrusterPush); Label("Pull", c.ThrusterPull); Label("Sound", c.ThrusterSound); Label("Always on", c.ThrusterToogleOn);
		Label("Friction combine", c.PhysicMaterialFrictionCombine); Label("Bounce combine", c.PhysicMaterialBounceCombine);
		Label("Dynamic friction", c.PhysicMaterialDynamicFriction); Label("Static friction", c.PhysicMaterialStaticFriction);
		Label("Dynamic friction 2", c.PhysicMaterialDynamicFriction2); Label("Static friction 2", c.PhysicMaterialStaticFriction2);
		Label("Bounciness", c.PhysicMaterialBounciness); Label("Friction direction X", c.PhysicMaterialfrictionDirection2X);
		Label("Friction direction Y", c.PhysicMaterialfrictionDirection2Y); Label("Friction direction Z", c.PhysicMaterialfrictionDirection2Z);
		Label("Speed", c.FpsControllerSpeed); Label("Jump", c.FpsControllerJump); Label("Fly mode", c.FpsControllerFlyMode);
		Label("Trails", c.Trails); Label("Texture", c.TextureButton, c.TrailsTextureDropDown, c.TextureDropDown); Label("Length", c.TrailsLenght);
		Label("Start size", c.TrailsStartSize); Label("End size", c.TrailsEndSize); Label("Tiling X", c.TextureTilingX); Label("Tiling Y", c.TextureTilingY);
		Label("Offset X", c.TextureOffsetX); Label("Offset Y", c.TextureOffsetY); Label("NPC spawner", c.NPCsSpawner); Label("Number", c.NPCsSpawnerArray);
		Label("Primitives", c.Primitives); Label("Models", c.ImportModels); Label("Ragdolls", ragdolls, c.Ragdoll); Label("Standard", c.NPCsStandart, c.VehicleStandart);
		Label("Resume", c.ResumeButton); Label("Reset", c.ResetButton); Label("Save game", c.SaveButton, c.NewSaveButton); Label("Load", c.LoadButton);
		Label("Exit", c.ExitButton); Label("Name", c.SaveName); Label("Coming soon", c.ComingSoon);

		// Starting values (after the code's fields are wired: a change is sent to the code as X_ValueChange).
		c.ThrusterPull.selectedIndex = 1;
		// 1 / 3f, about 0.333.
		c.FpsControllerSpeed.value = 1 / 3f;
		c.FpsControllerJump.value = 0.2f;
		c.BalloonsRopeLenght.value = 0.5f;
		c.BalloonsForce.value = 0.5f;
		c.BalloonsColor.value = new Color(1, 0.2f, 0.2f, 1);
		c.ColourColor.value = new Color(0.2f, 0.6f, 1, 1);
		c.DynamiteDamage.value = 0.5f;
		c.DynamiteDelay.value = 2;
		// A chained assignment starts all three scale sliders at 1.
		c.ScaleX.value = c.ScaleY.value = c.ScaleZ.value = 1;
		c.ThrusterForce.value = 0.5f;
		c.ThrusterSound.value = true;
		c.TrailsLenght.value = 0.5f;
		c.TrailsStartSize.value = 0.2f;
		c.TrailsEndSize.value = 0.05f;
		c.TextureTilingX.value = c.TextureTilingY.value = 1;
		// Dynamic and static friction both start at 0.6.
		c.PhysicMaterialDynamicFriction.value = c.PhysicMaterialStaticFriction.value = 0.6f;
		c.NPCsSpawnerArray.value = 3;
	}

	// The prefabs the tool gun spawns.
	static void ToolPrefabs(FunctionsWeapon tool)
	{
		// A balloon uses a red Mesh child for its look; the root holds the collider and body, plus
		// a SpringJoint given as ppp and a LineRenderer given as ttt.
		GameObject balloon = new GameObject("Balloons");
		GameObject mesh = Child(balloon, "Mesh", Vector3.zero);
		Paint(mesh, Color.red);
		balloon.AddComponent<SphereCollider>();
		balloon.AddComponent<Rigidbody>();
		Balloons b = balloon.AddComponent<Balloons>();
		b.ppp = balloon.AddComponent<SpringJoint>();
		b.ttt = balloon.AddComponent<LineRenderer>();
		b.BalloonMesh = mesh;
		tool.BalloonsPrefab = Engine.Prefab(balloon);

		// A separate prefab with a body and a HingeJoint, kept as the balloons' point.
		GameObject anchor = new GameObject("BalloonsPoint");
		anchor.AddComponent<Rigidbody>();
		anchor.AddComponent<HingeJoint>();
		tool.BalloonsPointPrefab = Engine.Prefab(anchor);

		GameObject explosion = Particles("DynamiteExplosion");
		explosion.AddComponent<AudioSource>().clip = Clip("Explosion");
		explosion.AddComponent<DynamiteExplosion>();
		GameObject dynamite = new GameObject("Dynamite");
		Paint(dynamite, Color.red);
		// The explosion is made a prefab first, and the dynamite keeps that prefab as its
		// DestroyExplosion.
		dynamite.AddComponent<Dynamite>().DestroyExplosion = Engine.Prefab(explosion);
		tool.DynamitePrefab = Engine.Prefab(dynamite);

		GameObject trails = new GameObject("Trails");
		// The trail material uses the Particles/Additive shader and is named Trail.
		trails.AddComponent<TrailRenderer>().material = new Material(Shader.Find("Particles/Additive")) { name = "Trail" };
		trails.AddComponent<Trails>();
		tool.TrailsPrefab = Engine.Prefab(trails);

		GameObject buttons = new GameObject("Buttons");
		buttons.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 0.3f);
		Paint(buttons, Color.red);
		buttons.AddComponent<Buttons>();
		tool.ButtonsPrefab = Engine.Prefab(buttons);

		GameObject thruster = new GameObject("Thruster");
		GameObject flame = Particles("Particles");
		flame.transform.parent = thruster.transform;
		Paint(thruster, Grey);
		thruster.AddComponent<Rigidbody>();
		thruster.AddComponent<FixedJoint>();
		thruster.AddComponent<AudioSource>().clip = Clip("Thruster");
		// The flame is a child particle object named Particles under the thruster, and Thruster
		// gets its ParticleSystem.
		thruster.AddComponent<Thruster>().Particles = flame.GetComponent<ParticleSystem>();
		tool.ThrusterPrefab = Engine.Prefab(thruster);

		// The emitter is a particle prefab, and its holder is an empty object.
		tool.EmitterPrefab = Engine.Prefab(Particles("Emitter"));
		tool.EmitterNullPrefab = Engine.Prefab(new GameObject("EmitterHolder"));

		GameObject spawner = new GameObject("NPCsSpawner");
		GameObject lamp = Child(spawner, "MeshColor", new Vector3(0, 0.5f, 0));
		Paint(lamp, Color.red);
		SpawnerEnemy s = spawner.AddComponent<SpawnerEnemy>();
		s.MeshColor = lamp;
		// Zombie and Soldier are built by Npc and made prefabs; the iGUI code later takes this
		// same array as its NPC list.
		s.Enemys = new[] { Engine.Prefab(Npc("Zombie", Vector3.zero)), Engine.Prefab(Npc("Soldier", Vector3.zero)) };
		tool.NPCsSpawnerPrefab = Engine.Prefab(spawner);
	}

	// An editable prop: layer 11, collider, renderer, a body at rest and FunctionsGameObject.
	static GameObject Prop(string name, Vector3 position, bool sphere, Color color)
	{
		GameObject g = new GameObject(name);
		g.layer = 11;
		g.transform.position = position;
		// The sphere flag picks a SphereCollider; otherwise the prop gets a BoxCollider.
		if (sphere) g.AddComponent<SphereCollider>();
		else g.AddComponent<BoxCollider>();
		Paint(g, color);
		g.AddComponent<Rigidbody>();
		g.AddComponent<FunctionsGameObject>();
		g.AddComponent<UniqueIdentifier>();
		return g;
	}

	// A car (all-wheel drive unless told): body, four wheels, and the seat (trigger, camera and EnterInCar).
	static GameObject Car(string name, Vector3 position, VehicleBehaviourScripts.EventDrive drive = VehicleBehaviourScripts.EventDrive.AWD)
	{
		GameObject car = new GameObject(name);
		car.transform.position = position;
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
		Paint(car, Color.blue);
		// A 1000 mass body, and an engine sound that loops.
		car.AddComponent<Rigidbody>().mass = 1000;
		AudioSource engine = car.AddComponent<AudioSource>();
		engine.clip = Clip("Engine");
		engine.loop = true;
		VehicleBehaviourScripts v = car.AddComponent<VehicleBehaviourScripts>();
		v.Drive = drive;
		// Wheels sit 0.9 to each side and 0.3 below the centre, either 1.4 ahead (FL, FR) or 1.4
		// behind (RL, RR); Wheel writes each wheel transform straight into the out field.
		v.colliderFL = Wheel(car, "FL", new Vector3(-0.9f, -0.3f, 1.4f), out v.wheelFL);
		v.colliderFR = Wheel(car, "FR", new Vector3(0.9f, -0.3f, 1.4f), out v.wheelFR);
		v.colliderRL = Wheel(car, "RL", new Vector3(-0.9f, -0.3f, -1.4f), out v.wheelRL);
		v.colliderRR = Wheel(car, "RR", new Vector3(0.9f, -0.3f, -1.4f), out v.wheelRR);
		GameObject seat = Child(car, "CarCamera", Vector3.zero);
		Camera carCam = seat.AddComponent<Camera>();
		carCam.enabled = false;
		seat.AddComponent<AudioListener>();
		BoxCollider trigger = seat.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		// Centred on the car, the 5 x 3 x 7 trigger reaches 1.5 beyond the 2 x 1 x 4 body
		// sideways, 1.5 beyond it lengthwise, and 1 above and below.
		trigger.size = new Vector3(5, 3, 7);
		EnterInCar enter = seat.AddComponent<EnterInCar>();
		enter.CarCam = carCam;
		enter.CarScript = v;
		return car;
	}

	static WheelCollider Wheel(GameObject car, string name, Vector3 at, out Transform wheel)
	{
		// Two children at the same spot: Collider plus the name holds a WheelCollider of radius
		// 0.4, and Wheel plus the name is painted black and handed back through wheel.
		WheelCollider c = Child(car, "Collider" + name, at).AddComponent<WheelCollider>();
		c.radius = 0.4f;
		GameObject w = Child(car, "Wheel" + name, at);
		Paint(w, Color.black);
		wheel = w.transform;
		return c;
	}

	// An NPC (tag Enemy) that walks to the nearest player, with its spawn and target points.
	static GameObject Npc(string name, Vector3 position)
	{
		GameObject npc = new GameObject(name);
		npc.tag = "Enemy";
		npc.transform.position = position;
		npc.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		Paint(npc, Color.green);
		npc.AddComponent<AIController>();
		npc.AddComponent<AISetTarget>();
		npc.AddComponent<HealthControllerExample>();
		// A single collision damage entry, for the tag Untagged.
		npc.AddComponent<CollisionDamageController>().CollisionDamages.Add(new Damage { tag = "Untagged" });
		// The SpawnPoint sits half a unit up and forward and looks at its target point; the
		// TargetPoint sits half a unit up.
		Child(npc, "SpawnPoint", new Vector3(0, 0.5f, 0.5f)).AddComponent<SpawnPointBehaviour>().lookAtTargetPoint = true;
		Child(npc, "TargetPoint", new Vector3(0, 0.5f, 0)).AddComponent<TargetPointBehaviour>();
		return npc;
	}

	static GameObject Ragdoll()
	{
		GameObject body = new GameObject("Ragdoll");
		body.layer = 14;
		body.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 0.3f);
		Paint(body, Color.white);
		body.AddComponent<Rigidbody>();
		// The body box, 1 high, reaches y 0.5; the head, of radius 0.25 and centred 0.75 up, has
		// its bottom on that top. Body and head are both on layer 14.
		GameObject head = Child(body, "Head", new Vector3(0, 0.75f, 0));
		head.layer = 14;
		head.AddComponent<SphereCollider>().radius = 0.25f;
		Paint(head, Color.white);
		head.AddComponent<Rigidbody>();
		return body;
	}

	static GameObject Particles(string name)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<ParticleSystem>();
		return g;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject g = new GameObject(name);
		// The parent is set first, so the position below is local to it.
		g.transform.parent = parent.transform;
		g.transform.localPosition = localPosition;
		return g;
	}

	static Renderer Paint(GameObject g, Color color)
	{
		Renderer r = g.AddComponent<Renderer>();
		// Each call makes a new Diffuse material named after the object, so no two objects painted
		// here share one.
		r.material = new Material(Shader.Find("Diffuse")) { name = g.name, color = color };
		return r;
	}

	static AudioClip Clip(string name)
	{
		// A new AudioClip that carries only the given name.
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	static Animation Clips(Animation animation, params string[] names)
	{
		// Each named clip is set to play once, and the same Animation is returned so calls can
		// chain, as the sniper guns do.
		foreach (string n in names) animation[n].wrapMode = WrapMode.Once;
		return animation;
	}

	// A GUITexture at a viewport position (local to its parent), sized by its pixel inset.
	static GameObject Pad(string name, GameObject parent, Vector3 localPosition, Rect inset)
	{
		GameObject g = new GameObject(name);
		// With no parent, the object sits at the root and its localPosition is its position.
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = localPosition;
		// Zero scale leaves the on-screen size to the pixel inset alone.
		g.transform.localScale = Vector3.zero;
		GUITexture t = g.AddComponent<GUITexture>();
		t.texture = Blank(name);
		t.pixelInset = inset;
		return g;
	}

	static VCButtonGuiTexture Vc(string name, GameObject parent, Vector3 localPosition, Rect inset)
	{
		VCButtonGuiTexture b = Pad(name, parent, localPosition, inset).AddComponent<VCButtonGuiTexture>();
		b.vcName = name;
		return b;
	}

	// The inset of a button that the scripts show by moving it to the screen centre (0.5, 0.5): where it then sits.
	static Rect AtCentre(float x, float y)
	{
		// On a 1280 x 720 screen, AtCentre(1000, 216) gives x 1000 - 640 - 32 = 328 and y 216 -
		// 360 - 32 = -176. From the centre (640, 360) the 64 square then spans 968 to 1032 across
		// and 184 to 248 up, centred on (1000, 216). The result uses the Screen size at the time
		// the scene is built.
		return new Rect(x - Screen.width / 2f - 32, y - Screen.height / 2f - 32, 64, 64);
	}

	static iGUIPanel NewPanel(string name)
	{
		return new GameObject(name).AddComponent<iGUIPanel>();
	}

	static void Label(string text, params iGUIElement[] items)
	{
		// Sets the label text of each element given to the same text.
		foreach (iGUIElement e in items) e.label.text = text;
	}
}
