/*
 * Implements the tool gun. When Fire is pressed, it casts a ray through the screen centre from
 * MainCamera. On a layer-11 prop, it takes the prop's FunctionsGameObject and applies the selected
 * Function, with values from the IGUI sliders and dropdowns. On any other surface, it can place
 * dynamite, emitters or NPC spawners. The sound setting is read once at Start, and the hit sound
 * plays only for layer-11 hits. FixedJoints spans two presses through FixedJointInt.
 */
using UnityEngine;

public class FunctionsWeapon : MonoBehaviour {
	
	public enum Functions{
		Rotate, Balloons, Colour, Cameras, Dynamite, Trails, Buttons, Colliders, Remover, Translate, 
		Force, Torque, Textures, Thruster, Emitter, NPCsSpawner, FixedJoints, CreatePhysicMaterial};
	public Functions Function;
	public VCButtonGuiTexture Fire;
	public Camera MainCamera;
	public iGUICode_OnlyBegin IGUI;
	public GameObject BalloonsPrefab;
	public GameObject BalloonsPointPrefab;
	public GameObject CamerasPrefab;
	public GameObject DynamitePrefab;
	public GameObject TrailsPrefab;
	public GameObject ButtonsPrefab;
	public GameObject ThrusterPrefab;
	public GameObject EmitterPrefab;
	public GameObject EmitterNullPrefab;
	public GameObject NPCsSpawnerPrefab;
	/// <summary>
	/// Read only in Start, so a later change to the Sound preference has no effect until this
	/// component starts again.
	/// </summary>
	int Prefs;
	
	void Start () {
		Prefs = PlayerPrefs.GetInt("Sound", 1);
	}
	
	/// <summary>
	/// FixedJointInt is 0 while waiting for the first body. It is 1 while the first press's joint
	/// waits in FixedJointGameObjets.
	/// </summary>
	int FixedJointInt;
	FixedJoint FixedJointGameObjets;
	void Update () {
		if(Fire.PressBeganThisFrame){
			// Aims from the middle of the screen, where the crosshair is.
			Ray ray = MainCamera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit)){
				if(hit.transform.gameObject.layer == 11){
					if(Prefs == 1){
						audio.Play();
					}
					FunctionsGameObject f = hit.transform.GetComponent<FunctionsGameObject>();
					if(Function == Functions.Rotate){
						f.SetScale(new Vector3(IGUI.ScaleX.value, IGUI.ScaleY.value, IGUI.ScaleZ.value));
					}
					else if(Function == Functions.Balloons){
						if(f.Balloons){
							// The balloon spawns 2 units above the target's pivot, and its anchor
							// spawns at the exact hit point. Random.Range(int, int) excludes its
							// upper bound, so the suffixes run from 0 to 998.
							GameObject b = Instantiate(BalloonsPrefab, new Vector3(hit.transform.position.x, hit.transform.position.y + 2, hit.transform.position.z), Quaternion.identity) as GameObject;
							GameObject h = Instantiate(BalloonsPointPrefab, hit.point, Quaternion.identity) as GameObject;
							b.name = "Balloons" + Random.Range(0, 999);
							h.name = "BallonsPoint" + Random.Range(0, 999);
							Balloons a = b.GetComponent<Balloons>();      
							// Balloons divides the rope value by 5 again. A force slider value of
							// 0.5 becomes an upward force of 75.
							a.AddObject(hit.rigidbody, IGUI.BalloonsRopeLenght.value * 3, IGUI.BalloonsForce.value * 150, IGUI.BalloonsColor.value, h.rigidbody);
						}
					}
					else if(Function == Functions.Colour){
						if(f.Colors){
							f.SetColor(IGUI.ColourColor.value);
						}
					}
					else if(Function == Functions.Dynamite){
						GameObject g1 = Instantiate(DynamitePrefab, hit.point, transform.rotation) as GameObject;
						g1.name = "Dynamite" + Random.Range(0, 999);
						Dynamite d = g1.GetComponent<Dynamite>();
						// Damage slider × 100. Dynamite.Add turns key dropdown index 0 into the
						// button named Key1.
						d.Add(IGUI.DynamiteDamage.value * 100, IGUI.DynamiteDelay.value, IGUI.DynamiteKey.selectedIndex);
					}
					else if(Function == Functions.Trails){
						// An existing child named Trails is updated in place rather than a second
						// one being stacked. Only a new trail checks the prop's Trails flag.
						if(hit.transform.FindChild("Trails")){
							GameObject g1 = hit.transform.FindChild("Trails").gameObject;
							Trails tr = g1.GetComponent<Trails>();
							tr.Add(IGUI.TrailsLenght.value * 10, IGUI.TrailsStartSize.value * 5, IGUI.TrailsEndSize.value * 5, IGUI.CustomTextureUrl[IGUI.TrailsTextureDropDown.selectedIndex]);
						}
						else{
							if(f.Trails){
								GameObject g1 = Instantiate(TrailsPrefab, hit.transform.position, Quaternion.identity) as GameObject;
								g1.name = "Trails";
								// The name and parent given here let the next press find this
								// trail as a child.
								g1.transform.parent = hit.transform;
								Trails tr = g1.GetComponent<Trails>();
								tr.Add(IGUI.TrailsLenght.value * 10, IGUI.TrailsStartSize.value * 5, IGUI.TrailsEndSize.value * 5, IGUI.CustomTextureUrl[IGUI.TrailsTextureDropDown.selectedIndex]);
							}
						}
					}
					else if(Function == Functions.Buttons){
						// LookRotation points local Z along the surface normal, and the 90-degree
						// X tilt then turns local Y onto the normal, so the object stands out from
						// the surface.
						Instantiate(ButtonsPrefab, hit.point, Quaternion.LookRotation(hit.normal) * Quaternion.Euler(90,0,0));
					}
					else if(Function == Functions.Colliders){
						if(f.Colliders){
						}
					}
					else if(Function == Functions.Remover){
						Destroy(hit.transform.gameObject);
					}
					else if(Function == Functions.Textures){
						if(f.Textures){
							f.SetTextures(IGUI.CustomTextureUrl[IGUI.TextureDropDown.selectedIndex], new Vector2(IGUI.TextureTilingX.value, IGUI.TextureTilingY.value), new Vector2(IGUI.TextureOffsetX.value, IGUI.TextureOffsetY.value));
						}
					}
					else if(Function == Functions.Thruster){
						if(f.Thrusters){
							GameObject g1 = Instantiate(ThrusterPrefab, hit.point, Quaternion.LookRotation(hit.normal) * Quaternion.Euler(90,0,0)) as GameObject;
							g1.name = "Thruster" + Random.Range(0, 999);
							Thruster t = g1.GetComponent<Thruster>();
							// Thruster forces act along its local up, which the placement above
							// aligns with the normal. Force slider × 1000. Dropdown index 0
							// becomes Key1, because Thruster appends the number directly.
							t.AddObject(IGUI.ThrusterForce.value * 1000, IGUI.ThrusterSound.value, IGUI.ThrusterToogleOn.value, IGUI.ThrusterPush.selectedIndex + 1, IGUI.ThrusterPull.selectedIndex + 1, hit.transform.rigidbody);
						}
					}
					// This is a separate if, so it runs after the chain above. Every press adds a
					// joint to the hit object.
					if(Function == Functions.FixedJoints){
						FixedJoint joint = hit.transform.gameObject.AddComponent<FixedJoint>();
						if(FixedJointInt == 0){
							FixedJointGameObjets = joint;
							FixedJointInt = 1;
						}
						else{
							// On the second press, each joint is connected to the other object's
							// body. For example, with A hit first and then B, B's joint holds A
							// and A's joint holds B.
							joint.connectedBody = FixedJointGameObjets.rigidbody;
							FixedJointGameObjets.connectedBody = hit.transform.rigidbody;
							FixedJointInt = 0;
						}
					}	
					if(Function == Functions.CreatePhysicMaterial){
						// FunctionsGameObject maps the two combine indexes to
						// PhysicMaterialCombine values.
						f.CreatePhysicMaterial(IGUI.PhysicMaterialDynamicFriction.value, 
								IGUI.PhysicMaterialStaticFriction.value, 
								IGUI.PhysicMaterialBounciness.value, 
								IGUI.PhysicMaterialFrictionCombine.selectedIndex, 
								IGUI.PhysicMaterialBounceCombine.selectedIndex, 
								IGUI.PhysicMaterialDynamicFriction2.value, 
								IGUI.PhysicMaterialStaticFriction2.value,
								new Vector3 (IGUI.PhysicMaterialfrictionDirection2X.value, IGUI.PhysicMaterialfrictionDirection2Y.value, IGUI.PhysicMaterialfrictionDirection2Z.value));
					}
				}
				else{
					if(Function == Functions.Cameras){

					}
					else if(Function == Functions.Dynamite){
						GameObject g1 = Instantiate(DynamitePrefab, hit.point, transform.rotation) as GameObject;
						g1.name = "Dynamite" + Random.Range(0, 999);
						Dynamite d = g1.GetComponent<Dynamite>();
						d.Add(IGUI.DynamiteDamage.value * 100, IGUI.DynamiteDelay.value, IGUI.DynamiteKey.selectedIndex);
					}
					else if(Function == Functions.Emitter){
						// Option 0 is the built-in emitter. Option i names an object that is
						// copied from the scene or, if absent, loaded from a file. The result is
						// parented under an empty emitter placed at the hit point.
						if(IGUI.EmitterDropDown.selectedIndex == 0){
							Instantiate(EmitterPrefab, hit.point, Quaternion.identity);
						}
						else{
							GameObject g = Instantiate(EmitterNullPrefab, hit.point, Quaternion.identity) as GameObject;
							GameObject g1 = GameObject.Find(IGUI.EmitterDropDown.options[IGUI.EmitterDropDown.selectedIndex].text);
							if(g1 == null){
								// EmitterURL starts with option 1, so its index is one less than
								// the dropdown's.
								LevelSerializer.LoadObjectTreeFromFile(IGUI.EmitterURL[IGUI.EmitterDropDown.selectedIndex - 1], null);
								GameObject g2 = GameObject.Find(IGUI.EmitterDropDown.options[IGUI.EmitterDropDown.selectedIndex].text);
								g2.transform.position = g.transform.position;
								g2.transform.parent = g.transform;
							}
							else{
								print (g1.name);
								GameObject g2 = Instantiate(g1, hit.point, Quaternion.identity) as GameObject;
								g2.transform.position = g.transform.position;
								g2.transform.parent = g.transform;
							}
						}
					}
					else if(Function == Functions.NPCsSpawner){
						GameObject g = Instantiate(NPCsSpawnerPrefab, hit.point, transform.rotation) as GameObject;
						// Random.Range(0, 100) gives suffixes 0 to 99.
						g.name = "NPCsSpawner" + Random.Range(0,100);
						SpawnerEnemy s = g.GetComponent<SpawnerEnemy>();
						// The spawner key is the dropdown index plus 1, so index 0 becomes key 1.
						s.Key = IGUI.NPCsSpawnerDropDown.selectedIndex + 1;
						s.TotalCreateEnemy = IGUI.NPCsSpawnerArray.value;
					}
				}
			}
	
		}
	}
}
