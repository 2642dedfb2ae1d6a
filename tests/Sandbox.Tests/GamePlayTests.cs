/*
 * The tests play the sandbox scene through the GameTest harness, drive it with scripted input
 * commands passed to Run ("key", "hold", "tap", "press", "drag", "aim", "axis", "platform"), then
 * assert on scene objects, GUI lines in GUI.drawn, audio and saved files. Every test but
 * CollisionDamage starts with Play, which returns the scene's iGUICode_OnlyBegin. Phone cases call
 * Engine.Reset, then Run("platform Android") and Play again, so every object reference taken
 * before the reset must be fetched anew. Engine.Frame and Engine.Frames advance time between
 * commands.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GamePlayTests : GameTest
{
	[Fact]
	public void G11_GameManagerAppliesPrefsShowsDeviceAndTakesScreenshotOnF12()
	{
		// The globals are set opposite to what the prefs ask for, so the asserts after Play can
		// only pass if the game read the prefs: Sound 0 must give volume 0 and AntiAliasing 1 must
		// give 2 samples.
		AudioListener.volume = 1;
		QualitySettings.antiAliasing = 0;
		PlayerPrefs.SetInt("Sound", 0);
		PlayerPrefs.SetInt("AntiAliasing", 1);
		Play();
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(2, QualitySettings.antiAliasing);
		Assert.Equal(SystemInfo.deviceModel, Find<GameManager>("GameManager").NamePhone.text);
		Run("key F12");
		// Single throws unless exactly one matching file exists, so one F12 press must write
		// exactly one screenshot.
		string shot = Directory.GetFiles(GamePath("Screenshots"), "Screenshots_*.png").Single();
		// The first four bytes of a PNG file are 0x89 followed by "PNG".
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(shot).Take(4));
		Assert.Equal("Photo", Find<AudioSource>("GameManager").lastClipPlayed.name);
	}

	[Fact]
	public void G12_WalkingMovesBobsAndAnimatesMouseLooksJoystickFingerDoesNot()
	{
		Play();
		// PlayerCamera and Weapons are looked up by path under the player, so both must be
		// children with these names.
		Transform player = GameObject.Find("Player").transform, eyes = player.Find("PlayerCamera"), guns = eyes.Find("Weapons");
		Run("hold W");
		Engine.Frames(10);
		Assert.InRange(player.position.z, 1.5f, 2.5f);
		Assert.Equal("Run", Find<Animation>("Body").playing);
		// This is the same height the check after release expects, so walking must have moved the
		// camera off it.
		Assert.NotEqual(0.9070835f, eyes.localPosition.y);
		Assert.NotEqual(Vector3.zero, guns.localPosition);
		Run("release W");
		Engine.Frames(2);
		Assert.Equal("Idle", Find<Animation>("Body").playing);
		Assert.Equal(0.9070835f, eyes.localPosition.y);
		// One frame with Mouse X at 30 should turn the player by exactly 30 degrees. The axis goes
		// back to 0 before the assert so no later frame keeps turning.
		Run("axis Mouse X 30");
		Engine.Frame();
		Run("axis Mouse X 0");
		Assert.Equal(30f, player.eulerAngles.y, 3);
		// On the phone: the joystick finger walks without turning the view, a finger on the open screen turns it.
		Engine.Reset();
		Run("platform Android");
		Play();
		player = GameObject.Find("Player").transform;
		TouchLook look = player.Find("PlayerCamera").GetComponent<TouchLook>();
		Run("press Joystick");
		Run("drag Joystick 0 60");
		Engine.Frames(10);
		// -1 is the value moveFingerId returns to after the finger lifts, so anything else means
		// TouchLook took the joystick finger as its move finger.
		Assert.NotEqual(-1, look.moveFingerId);
		// Dragging straight up by 60 walks forward only: z lands between 0.6 and 0.8 while x and
		// yaw stay 0.
		Assert.InRange(player.position.z, 0.6f, 0.8f);
		Assert.Equal(0f, player.position.x, 3);
		Assert.Equal(0f, player.eulerAngles.y, 3);
		Run("press 900,300");
		// Run returns a report of what it did. A 10-pixel drag to the right lowers the yaw by 4
		// degrees, and eulerAngles wraps -4 to 356.
		Assert.Equal("dragged 900,300", Run("drag 900,300 10 0"));
		Assert.Equal(356f, player.eulerAngles.y, 3);
		// Both fingers move in one frame: the joystick finger walks and the other still turns the view.
		Touch lookFinger = Input.touches.Last();
		// PlaceTouch moves the look finger without running a frame, so the frame run by the
		// joystick drag sees both fingers move. The yaw falls by another 4 degrees, to 352.
		Input.PlaceTouch(lookFinger.fingerId, new Vector2(lookFinger.position.x + 10, lookFinger.position.y));
		Run("drag Joystick 0 1");
		Assert.Equal(352f, player.eulerAngles.y, 3);
		Run("lift Joystick");
		Engine.Frames(2);
		Assert.Equal(-1, look.moveFingerId);
	}

	[Fact]
	public void G13_ExplosionHurtsShowsHitAndDeathCameraRespawnsAtSpawnOnceAfterItsSeconds()
	{
		// The explosion prefab is reached through the code object's dynamite prefab, so no scene
		// object is needed.
		iGUICode_OnlyBegin code = Play();
		FPSController fps = Find<FPSController>("Player");
		GameObject explosion = code.FunctionsWeapon.DynamitePrefab.GetComponent<Dynamite>().DestroyExplosion;
		// The sphere touches the player's collider but not its centre: no damage.
		Object.Instantiate(explosion, new Vector3(0, 1, -5.2f), Quaternion.identity);
		Engine.Frames(10);
		// height stays at 100, so this explosion did no damage.
		Assert.Equal(100, fps.height);
		Object.Instantiate(explosion, new Vector3(0, 1, -2.5f), Quaternion.identity);
		Engine.Frames(10);
		// An explosion 2.5 units away halves height to 50. The HUD label at (0,690) must show the
		// same 50.
		Assert.Equal(50, fps.height);
		Assert.Equal("Damage", fps.audio.lastClipPlayed.name);
		Assert.Contains("Label (0,690,100,30): 50", GUI.drawn);
		Assert.Contains(GUI.drawn, d => d.StartsWith("Texture (0,0,1280,720): HitCrosshair"));
		Engine.Frames(100);
		// After 100 more frames the hit overlay is no longer drawn.
		Assert.DoesNotContain(GUI.drawn, d => d.Contains("HitCrosshair"));
		// Two explosions on the player's own position in one frame kill it. The player is moved
		// below y = -999 and exactly one DeadCamera appears.
		Object.Instantiate(explosion, new Vector3(0, 1, 0), Quaternion.identity);
		Object.Instantiate(explosion, new Vector3(0, 1, 0), Quaternion.identity);
		Engine.Frame();
		Assert.True(fps.transform.position.y < -999);
		Assert.Single(Object.FindObjectsOfType(typeof(DeadCamera)));
		Engine.Frames(140);
		// 140 frames later the death state still holds, with one DeadCamera and the player
		// inactive.
		Assert.True(Object.FindObjectsOfType(typeof(DeadCamera)).Length == 1 && !fps.gameObject.activeSelf);
		Engine.Frames(12);
		// Within 12 more frames the player is back at Spawn with height 100, and the DeadCamera is
		// gone.
		Assert.Equal(GameObject.Find("Spawn").transform.position, fps.transform.position);
		Assert.Equal(100, fps.height);
		Assert.Empty(Object.FindObjectsOfType(typeof(DeadCamera)));
	}

	[Fact]
	public void G14_GunMenuPicksGunsThatShootReloadAndZoom()
	{
		Play();
		HealthControllerExample npc = Find<HealthControllerExample>("NPC");
		// The AI is disabled so the NPC stays where it is placed, in the line of fire.
		npc.GetComponent<AIController>().enabled = false;
		npc.transform.position = new Vector3(-1, 1, 3);
		Run("tap Guns");
		Engine.Frames(60);
		// 2 is the open state of the sliding menu, as for KeysManager in G18, where 1 is closed.
		Assert.Equal(2, Find<GunsGui>("Guns").OpenClose);
		Run("tap DeagleButton");
		// Choosing the Deagle removes the gravity gun's object, since GameObject.Find does not
		// return inactive objects.
		Assert.Null(GameObject.Find("GravityGun"));
		Run("aim NPC");
		Run("tap Fire");
		Assert.Equal(75f, npc.health);
		// The label reads clip/reserve. One shot leaves 6 in the clip with the reserve untouched.
		Assert.Contains("Label (1200,690,100,30): 6/999", GUI.drawn);
		Assert.NotNull(GameObject.Find("ImpactParticle(Clone)"));
		Run("tap Reload");
		Engine.Frames(60);
		// The reload refills the clip to 7 and takes the one spent round from the reserve (999 →
		// 998).
		Assert.Contains("Label (1200,690,100,30): 7/998", GUI.drawn);
		Run("aim Cube");
		Run("tap Fire");
		Assert.True(GameObject.Find("Cube").rigidbody.velocity.z > 10);
		Run("tap MP5A4Button");
		Run("aim NPC");
		// Holding Fire for 25 frames keeps the MP5 shooting: the clip drops from 25 to 24 and
		// health falls from 75 to 15.
		Run("press Fire");
		Engine.Frames(25);
		Run("lift Fire");
		Assert.Contains("Label (1200,690,100,30): 24/999", GUI.drawn);
		Assert.Equal(15f, npc.health);
		Run("tap M87TButton");
		Run("tap Fire");
		// One M87T shot takes 120 more, and health goes below zero to -105.
		Assert.Equal(-105f, npc.health);
		Run("tap SWT25Button");
		Camera cam = Find<Camera>("PlayerCamera");
		Run("tap Aim");
		// Aim toggles the SWT25 camera between a 16-degree zoom and the normal 70 degrees.
		Assert.Equal(16f, cam.fieldOfView);
		Run("tap Aim");
		Assert.Equal(70f, cam.fieldOfView);
		// The sniper is reloading from its first animation on: Fire in those 0.8 s does not shoot.
		Run("tap Fire");
		Engine.Frames(60);
		Run("tap Reload");
		Run("tap Fire");
		// The tap on Fire during the opening reload did not shoot. After Reload and Fire, the clip
		// reads 9 of 10 with the reserve still at 999.
		Assert.Contains("Label (1200,690,100,30): 9/999", GUI.drawn);
		Engine.Frames(100);
		// 100 frames later the clip is full again, and one round has left the reserve.
		Assert.Contains("Label (1200,690,100,30): 10/998", GUI.drawn);
		Run("tap RPGSButton");
		Run("tap Fire");
		Assert.NotNull(GameObject.Find("Rocket(Clone)"));
	}

	[Fact]
	public void G15_GravityGunPicksThrowsFreezesRotatesAndDrops()
	{
		Play();
		GravityGun gun = Find<GravityGun>("GravityGun");
		Rigidbody cube = GameObject.Find("Cube").rigidbody, sphere = GameObject.Find("Sphere").rigidbody;
		Run("aim Cube");
		Run("tap Fire");
		// Fire on a body in sight attaches it to the joint on gun.Point and turns on the beam
		// line.
		Assert.Equal(cube, gun.Point.connectedBody);
		Assert.True(gun.Line.enabled);
		Run("tap AddForce");
		Assert.Null(gun.Point.connectedBody);
		// AddForce lets go of the body and throws it forward faster than 10 units per second.
		Assert.True(cube.velocity.z > 10);
		Run("aim Sphere");
		Run("tap Fire");
		Run("tap Kinematic");
		// Kinematic freezes the held sphere. The next Fire drops it and must clear isKinematic
		// again.
		Assert.True(sphere.isKinematic);
		Run("tap Fire");
		Assert.False(sphere.isKinematic);
		Run("tap RotateMode");
		// Rotate mode turns off the camera look, so the mouse goes to the held body instead.
		Assert.False(gun.LookCamera.EnabledLook);
		Run("tap Fire");
		Assert.Equal(sphere, gun.Point.connectedBody);
		float reach = gun.Point.transform.localPosition.z;
		Run("axis Mouse ScrollWheel 1");
		Engine.Frame();
		Run("axis Mouse ScrollWheel 0");
		// One frame with the scroll wheel at 1 pushes the held point exactly one unit further out.
		Assert.Equal(reach + 1, gun.Point.transform.localPosition.z, 3);
		Run("tap RotateMode");
		Run("tap Fire");
		Assert.Null(gun.Point.connectedBody);
		// Leaving rotate mode and firing drops the body and turns the camera look back on.
		Assert.True(gun.LookCamera.EnabledLook);
		// On the phone a pinch moves the held point by each frame's own change of the fingers' distance.
		Engine.Reset();
		Run("platform Android");
		Play();
		gun = Find<GravityGun>("GravityGun");
		Run("aim Sphere");
		Run("tap Fire");
		Run("tap RotateMode");
		reach = gun.Point.transform.localPosition.z;
		// The fingers start 100 pixels apart. Each drag widens the gap by 30 in its own frame, and
		// the two frames together move the point 0.2. If the change were counted from the pinch's
		// start, the second frame would add 60 instead of 30.
		Run("press 900,300");
		Run("press 1000,300");
		Run("drag 1000,300 30 0");
		Run("drag 1000,300 30 0");
		Assert.Equal(reach + 0.2f, gun.Point.transform.localPosition.z, 3);
	}

	[Fact]
	public void G16_UseKeyHoldsThePropInSightInFrontOfThePlayerAndReleasesItWithAPush()
	{
		Play();
		FPSDragObject drag = Find<FPSDragObject>("Player");
		Transform player = drag.transform, cube = GameObject.Find("Cube").transform;
		Run("aim Cube");
		// E picks up the prop in sight and makes it kinematic while held.
		Run("key E");
		Assert.Equal("Cube", drag.HoldObject.name);
		Run("hold W");
		Run("axis Mouse X 30");
		Engine.Frame();
		Run("axis Mouse X 0");
		Engine.Frames(20);
		Run("release W");
		// After walking about 20 frames and turning 30 degrees, the held cube has turned with the
		// player. It also stays distancecamera units ahead along the player's forward.
		Assert.True(player.position.magnitude > 3 && cube.rigidbody.isKinematic);
		Assert.Equal(30f, cube.eulerAngles.y, 3);
		Assert.Equal(drag.distancecamera, Vector3.Dot(cube.position - player.position, player.forward), 3);
		Run("key E");
		Engine.Frame();
		Assert.Null(drag.HoldObject);
		// Releasing gives the cube exactly twice the player's forward as velocity and hands it
		// back to physics.
		Assert.True(cube.rigidbody.velocity == player.forward * 2 && !cube.rigidbody.isKinematic);
		// A prop destroyed while held ends the hold: the next Use picks up the next prop.
		Run("aim Cube");
		Run("key E");
		Object.Destroy(cube.gameObject);
		Engine.Frames(2);
		Run("aim Sphere");
		Run("key E");
		Assert.Equal("Sphere", drag.HoldObject.name);
		Assert.True(drag.HoldObject.rigidbody.isKinematic);
	}

	[Fact]
	public void G17_PlayerGetsInTheCarInsideItsTriggerDrivesAndGetsOutAndEachGridCarPowersItsWheels()
	{
		iGUICode_OnlyBegin code = Play();
		code.Version = iGUICode_OnlyBegin.TypeGame.Full;
		VehicleBehaviourScripts car = Find<VehicleBehaviourScripts>("Car");
		Transform button = GameObject.Find("EnterOuputCar").transform;
		Run("hold D");
		Engine.Frames(30);
		Run("release D");
		// Strafing right for 30 frames brings the player into the car's trigger, where the enter
		// button sits at y 0.5. It sits at -5 once the player is outside.
		Assert.Equal(0.5f, button.position.y);
		Run("tap EnterOuputCar");
		// The player's object is inactive while driving, so GameObject.Find returns null.
		Assert.Null(GameObject.Find("Player"));
		Assert.True(car.queryUserInput && car.audio.isPlaying && Find<Camera>("CarCamera").enabled);
		// The save button turns passive while driving, so clicks on it are refused.
		Assert.True(code.SaveButton.passive);
		Run("press Forward");
		Run("press Left");
		Engine.Frame();
		// The scene's car drives all four wheels: Forward gives 150 torque at the rear and front
		// left, and Left steers the front right to -24. Nothing brakes.
		Assert.Equal(new[] { 150f, 150f, -24f, 0f }, new[] { car.colliderRL.motorTorque, car.colliderFL.motorTorque, car.colliderFR.steerAngle, car.colliderFL.brakeTorque });
		Run("press Stop");
		Engine.Frame();
		Assert.Equal(150f, car.colliderRR.brakeTorque);
		Run("lift Stop");
		Run("lift Forward");
		Run("lift Left");
		car.colliderFL.rpm = car.colliderFR.rpm = 300;
		Engine.Frame();
		// Front wheels at 300 rpm give an engine pitch of 1.5.
		Assert.Equal(1.5f, car.audio.pitch);
		Assert.Equal(0.4f, car.wheelFL.position.y, 3);
		Run("tap EnterOuputCar");
		// Getting out places the player 2 units above the car, within 0.1.
		Assert.InRange(Vector3.Distance(car.transform.position + new Vector3(0, 2, 0), GameObject.Find("Player").transform.position), 0, 0.1f);
		Assert.False(car.queryUserInput || car.audio.isPlaying || code.SaveButton.passive);
		// The parked car keeps its brakes on at 150.
		Assert.Equal(150f, car.colliderFL.brakeTorque);
		Run("hold A");
		Engine.Frames(40);
		Assert.Equal(-5f, button.position.y);
		Run("release A");
		// The vehicle grid's front- and rear-wheel drive cars (after its all-wheel drive one, as the scene's car)
		// power their own pair of wheels (FL, FR, RL, RR) from the Vertical axis.
		float[][] powered = { new[] { 150f, 150f, 0f, 0f }, new[] { 0f, 0f, 150f, 150f } };
		for (int i = 0; i < 2; i++)
		{
			// Each grid car is spawned on the player, so its trigger already holds the player. One
			// frame runs before the tap so the trigger can register the player.
			GameObject made = (GameObject)Object.Instantiate(code.VehiclesStandart[i + 1], GameObject.Find("Player").transform.position, Quaternion.identity);
			VehicleBehaviourScripts v = made.GetComponent<VehicleBehaviourScripts>();
			Engine.Frame();
			Run("tap EnterOuputCar");
			Run("hold W");
			Engine.Frame();
			Assert.Equal(powered[i], new[] { v.colliderFL.motorTorque, v.colliderFR.motorTorque, v.colliderRL.motorTorque, v.colliderRR.motorTorque });
			Run("release W");
			Run("tap EnterOuputCar");
			Object.Destroy(made);
		}
	}

	[Fact]
	public void G18_KeyPanelSlidesAndKeysAnswerKeysThenTouches()
	{
		Play();
		KeysManager keys = Find<KeysManager>("KeysButton");
		Run("tap KeysButton");
		Engine.Frames(60);
		// Open means OpenClose 2 with the keys' textures shown, down to Key9.
		Assert.True(keys.OpenClose == 2 && keys.Key9.guiTexture.enabled);
		Run("hold 1");
		Engine.Frame();
		// In the first frame that key 1 is held, the key reports both Active and ActiveDown.
		Assert.True(keys.Key1.Active && keys.Key1.ActiveDown);
		Run("release 1");
		Engine.Frame();
		// In the frame of release, ActiveUp is set and Active is cleared.
		Assert.True(keys.Key1.ActiveUp && !keys.Key1.Active);
		Run("tap KeysButton");
		Engine.Frames(60);
		Assert.True(keys.OpenClose == 1 && !keys.Key9.guiTexture.enabled);
		// Started again on the phone: the keys answer fingers.
		Engine.Reset();
		Run("platform Android");
		Play();
		keys = Find<KeysManager>("KeysButton");
		Run("tap KeysButton");
		Engine.Frames(60);
		Run("press Key1");
		Run("press Key3");
		Engine.Frame();
		// Two fingers hold two keys at once, and the key between them stays off.
		Assert.True(keys.Key1.Active && keys.Key3.Active && !keys.Key2.Active);
		Run("lift Key1");
		Engine.Frame();
		Assert.False(keys.Key1.Active);
		// A finger lifted while the game is paused (no physics steps) still releases its key.
		Run("key Escape");
		Run("lift Key3");
		Engine.Frame();
		Run("key Escape");
		Assert.False(keys.Key3.Active);
	}

	[Fact]
	public void G19_NpcTargetsPlayerWaitsWhileItIsInTheCarTakesCollisionDamageAndAnnouncesItsEnd()
	{
		Play();
		GameObject npc = GameObject.Find("NPC");
		AIController ai = npc.GetComponent<AIController>();
		Transform point = GameObject.Find("Player/TargetPoint").transform, spawn = npc.transform.Find("SpawnPoint");
		// The NPC aims at the TargetPoint child of the player.
		Assert.Equal(point, ai.otherTargetPoint);
		// The spawn point faces the target point to within a dot product of 0.999.
		Assert.True(Vector3.Dot(spawn.forward, (point.position - spawn.position).normalized) > 0.999f);
		float far = Vector3.Distance(npc.transform.position, ai.target.position);
		Engine.Frames(10);
		// In 10 frames the NPC closes 0.4 units on its target, checked to two decimal places.
		Assert.Equal(far - 0.4f, Vector3.Distance(npc.transform.position, ai.target.position), 2);
		// In the car the player is inactive: the NPC has no target and waits; out of the car it follows again.
		Run("hold D");
		Engine.Frames(30);
		Run("release D");
		Run("tap EnterOuputCar");
		Vector3 waits = npc.transform.position;
		Engine.Frames(10);
		Assert.True(ai.target == null && ai.otherTargetPoint == null && npc.transform.position == waits);
		// A null target must not throw in the NPC's per-frame code.
		Assert.DoesNotContain(Engine.log, l => l.Contains("Exception"));
		Run("tap EnterOuputCar");
		Assert.Equal(point, ai.otherTargetPoint);
		Assert.NotEqual(waits, npc.transform.position);
		GameObject rock = new GameObject("Rock");
		rock.AddComponent<BoxCollider>();
		rock.AddComponent<Rigidbody>();
		rock.transform.position = npc.transform.position;
		Engine.Frame();
		HealthControllerExample health = npc.GetComponent<HealthControllerExample>();
		// A rigidbody rock dropped onto the NPC does collision damage, leaving health between 71
		// and 80.
		Assert.InRange(health.health, 71f, 80f);
		List<AIEventArgs> heard = new List<AIEventArgs>();
		// The static hook is set to null again after the frame, so later tests do not fill this
		// list.
		AIEnemyEvents.onRefreshTargetList = heard.Add;
		Object.Destroy(npc);
		Engine.Frame();
		AIEnemyEvents.onRefreshTargetList = null;
		// When the NPC is destroyed, it must announce its name, its Enemy tag and the health it
		// had at that moment.
		Assert.Equal(health.health, heard.Single(a => a.name == "NPC" && a.tag == "Enemy").health);
		GameObject marker = new GameObject("Waypoint");
		marker.AddComponent<Renderer>();
		marker.AddComponent<BoxCollider>();
		marker.AddComponent<WaypointBehaviour>();
		GameObject target = new GameObject("TargetPoint");
		target.AddComponent<BoxCollider>();
		target.AddComponent<TargetPointBehaviour>();
		AISoundObject sound = new AISoundObject { soundfile = new AudioClip(), soundVolume = 0.5f };
		// The sound object is initialised on the marker and played. One frame later the marker's
		// renderer is hidden, the colliders on the marker and on the TargetPoint are gone, and the
		// clip plays at volume 0.5.
		sound.Init(marker);
		sound.Play();
		Engine.Frame();
		Assert.False(marker.renderer.enabled);
		Assert.Null(marker.collider);
		Assert.Null(target.collider);
		Assert.True(marker.audio.isPlaying && marker.audio.volume == 0.5f);
	}

	[Fact]
	public void G20_F6QuickSavesF9LoadsTheObjectTree()
	{
		Play();
		GameObject.Find("Cube").transform.position = new Vector3(1, 2, 3);
		Run("key F6");
		// The quick save is renamed to the name that F9 loads.
		File.Move("C:/IxvovexBox2/Saves/test.tb2", "C:/IxvovexBox2/Saves/2.tb2m");
		GameObject.Find("Cube").transform.position = Vector3.zero;
		Run("key F9");
		// Without the component added below, F9 adds the saved tree next to the live one, so there
		// are two cubes: the live one at zero and the loaded one at (1,2,3).
		Assert.Equal(new[] { Vector3.zero, new Vector3(1, 2, 3) }, Engine.LiveObjects().Where(g => g.name == "Cube").Select(g => g.transform.position));
		Find<FPSController>("Player").enabled = false;
		// With a Test2 on a QuickSave object, the F6/F9 pair restores the cube in place instead.
		// The player's controller is disabled first so it cannot take the keys.
		new GameObject("QuickSave").AddComponent<Test2>();
		GameObject.Find("Cube").transform.position = new Vector3(4, 5, 6);
		Run("key F6");
		GameObject.Find("Cube").transform.position = Vector3.zero;
		Run("key F9");
		Assert.Equal(new Vector3(4, 5, 6), GameObject.Find("Cube").transform.position);
	}

	[Fact]
	public void AISetTarget_PrefersVisibleTargetsThenTheNearest()
	{
		Play();
		GameObject npc = GameObject.Find("NPC");
		Vector3 at = npc.transform.position;
		// One decoy stands 20 ahead of the NPC and one stands 6 behind it. A 4×4×1 wall at -3
		// hides only the near decoy.
		GameObject far = Target(at + new Vector3(0, 0, 20)), near = Target(at + new Vector3(0, 0, -6));
		GameObject wall = new GameObject("Blocker");
		wall.transform.position = at + new Vector3(0, 0, -3);
		wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
		Engine.Frame();
		// The NPC picks the visible far decoy over the hidden near one.
		Assert.Equal(far.transform, npc.GetComponent<AIController>().target);
		Object.Destroy(wall);
		// Object.Destroy takes effect at the end of the frame, so two frames pass before the NPC
		// can see and pick the nearer decoy.
		Engine.Frames(2);
		Assert.Equal(near.transform, npc.GetComponent<AIController>().target);
	}

	[Fact]
	public void Pistol_FullClipDoesNotReloadEmptyClipReloadsInsteadOfFiring()
	{
		Play();
		Run("tap Guns");
		Engine.Frames(60);
		Run("tap DeagleButton");
		Run("tap Reload");
		Engine.Frames(60);
		// Reload with a full clip changes nothing: the label still reads 7/999.
		Assert.Contains("Label (1200,690,100,30): 7/999", GUI.drawn);
		for (int i = 0; i < 8; i++)
		{
			Run("tap Fire");
			Engine.Frames(15);
		}
		// Seven shots empty the clip, and the eighth tap starts the Reload animation instead of
		// firing.
		Assert.Equal("Reload", Find<Animation>("Deagle").playing);
		Engine.Frames(50);
		// The reload moves seven rounds from the reserve: 999 − 7 = 992.
		Assert.Contains("Label (1200,690,100,30): 7/992", GUI.drawn);
	}

	[Fact]
	public void CollisionDamage_OnlyListedTagsHurtAndEachMatchingEntryCounts()
	{
		GameObject npc = new GameObject("NPC");
		npc.AddComponent<BoxCollider>();
		HealthControllerExample health = npc.AddComponent<HealthControllerExample>();
		Damage ground = new Damage { tag = "ground", minDamage = 5, maxDamage = 6 };
		// The ground entry is listed twice, so one ground hit matches both entries.
		npc.AddComponent<CollisionDamageController>().CollisionDamages = new List<Damage> { ground, ground };
		foreach (string tag in new[] { "Enemy", "ground" })
		{
			GameObject rock = new GameObject("Rock");
			rock.tag = tag;
			rock.AddComponent<BoxCollider>();
			rock.AddComponent<Rigidbody>();
			Engine.Frame();
		}
		// Health ends at 70 after one Enemy rock and one ground rock, each falling in its own
		// frame.
		Assert.Equal(100f - 10 - 10 - 5 - 5, health.health);
	}

	/// <summary>
	/// A decoy carries what the NPC looks for in a target: the Player tag, a collider and a
	/// TargetPoint child, as with the real player in G19.
	/// </summary>
	static GameObject Target(Vector3 at)
	{
		GameObject g = new GameObject("Decoy");
		g.tag = "Player";
		g.transform.position = at;
		g.AddComponent<BoxCollider>();
		new GameObject("TargetPoint").transform.parent = g.transform;
		return g;
	}
}
