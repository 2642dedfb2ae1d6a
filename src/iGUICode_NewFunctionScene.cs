/*
 * Drives an in-game tool menu built with iGUI: Start launches a coroutine that loads the .png
 * files from a Textures folder under a platform-dependent base path into parallel name, path and
 * texture arrays, yielding once per file. The click handlers swap which list box is shown, a
 * tool's sub-box or its parent (ConstructionBox, RenderBox, ModelBox or NPCsBox). Most of them
 * also set FunctionsWeapon.Function and switch to weapon slot 1 if it isn't already selected. The
 * texture and trails drop-downs are filled from the loaded arrays, while the primitives list and
 * the NPC icon grid are built on first open. Awake stores the component in a static field that
 * getInstance returns.
 */
using UnityEngine;
using System;
using System.IO;
using System.Timers;
using System.Collections;
using System.Collections.Generic;
using iGUI;

public class iGUICode_NewFunctionScene : MonoBehaviour {

	[HideInInspector]
	public iGUIListBox NPCsBox;
	[HideInInspector]
	public iGUIButton Standart;
	[HideInInspector]
	public iGUIContainer StandartContainer;
	[HideInInspector]
	public iGUIButton StandartBack;
	[HideInInspector]
	public iGUIScrollView StandartScroll;
	/// <summary>
	/// Set by Standart_Click after its first run, so the NPC icon grid is added to the scroll view
	/// only once.
	/// </summary>
	private bool NPCsStandartUpdate;
	[HideInInspector]
	public iGUIListBox ModelBox;
	[HideInInspector]
	public iGUIListBox PrimitivesBox;
	[HideInInspector]
	public iGUIButton Primitives;
	[HideInInspector]
	public iGUIButton PrimitivesBack;
	[HideInInspector]
	public iGUIButton PrimitivesApply;
	[HideInInspector]
	public iGUIDropDownList PrimitivesDropDown;
	/// <summary>
	/// Becomes true after the first Primitives_Click, so the drop-down is not rebuilt on later
	/// opens.
	/// </summary>
	private bool PrimitivesUpdateList;
	[HideInInspector]
	public iGUIDropDownList TextureDropDown;
	[HideInInspector]
	public iGUIListBox TextureBox;
	[HideInInspector]
	public iGUIButton TextureButton;
	[HideInInspector]
	public iGUIButton TextureBack;
	/// <summary>
	/// True once every entry of CustomTexture is non-null when the texture box opens.
	/// TextureButton_Click then stops rebuilding its drop-down.
	/// </summary>
	private bool UpdateListTextureTexture;
	[HideInInspector]
	public iGUIButton Trails;
	[HideInInspector]
	public iGUIButton TrailsBack;
	[HideInInspector]
	public iGUIListBox TrailsBox;
	[HideInInspector]
	public iGUIFloatHorizontalSlider TrailsEndSize;
	[HideInInspector]
	public iGUIFloatHorizontalSlider TrailsStartSize;
	[HideInInspector]
	public iGUIFloatHorizontalSlider TrailsLenght;
	[HideInInspector]
	public iGUIDropDownList TrailsTextureDropDown;
	/// <summary>
	/// Same role as UpdateListTextureTexture, for the trails drop-down.
	/// </summary>
	private bool UpdateListTextureTrails;
	[HideInInspector]
	public iGUIListBox ColourBox;
	[HideInInspector]
	public iGUIButton Colour;
	[HideInInspector]
	public iGUIButton ColourBack;
	[HideInInspector]
	public iGUIColorPicker ColourColor;
	[HideInInspector]
	public iGUISwitch ThrusterToogleOn;
	[HideInInspector]
	public iGUISwitch ThrusterSound;
	[HideInInspector]
	public iGUIDropDownList ThrusterPush;
	[HideInInspector]
	public iGUIDropDownList ThrusterPull;
	[HideInInspector]
	public iGUIButton ThrusterBack;
	[HideInInspector]
	public iGUIFloatHorizontalSlider ThrusterForce;
	[HideInInspector]
	public iGUIButton ThrusterButton;
	[HideInInspector]
	public iGUIListBox ThrusterBox;
	[HideInInspector]
	public iGUIFloatHorizontalSlider ScaleX;
	[HideInInspector]
	public iGUIFloatHorizontalSlider ScaleY;
	[HideInInspector]
	public iGUIFloatHorizontalSlider ScaleZ;
	[HideInInspector]
	public iGUIListBox ScaleBox;
	[HideInInspector]
	public iGUIButton Scale;
	[HideInInspector]
	public iGUIButton ScaleBack;
	[HideInInspector]
	public iGUIListBox DynamiteBox;
	[HideInInspector]
	public iGUIDropDownList DynamiteKey;
	[HideInInspector]
	public iGUIButton Dynamite;
	[HideInInspector]
	public iGUIButton DynamiteBack;
	[HideInInspector]
	public iGUIFloatHorizontalSlider DynamiteDamage;
	[HideInInspector]
	public iGUIFloatHorizontalSlider DynamiteDelay;
	[HideInInspector]
	public iGUIButton Balloons;
	[HideInInspector]
	public iGUIButton BalloonsBack;
	[HideInInspector]
	public iGUIListBox BalloonsBox;
	[HideInInspector]
	public iGUIFloatHorizontalSlider BalloonsRopeLenght;
	[HideInInspector]
	public iGUIFloatHorizontalSlider BalloonsForce;
	[HideInInspector]
	public iGUIColorPicker BalloonsColor;
	[HideInInspector]
	public iGUISwitch switch1;
	[HideInInspector]
	public iGUIListBox ConstructionBox;
	[HideInInspector]
	public iGUIListBox RenderBox;
	[HideInInspector]
	public iGUIPanel FpsControllerPanel;
	[HideInInspector]
	public iGUIPanel RenderPanel;
	[HideInInspector]
	public iGUIPanel WorldPanel;
	[HideInInspector]
	public iGUIPanel ConstructionPanel;
	[HideInInspector]
	public iGUITabPanel FunctionPanel;
	[HideInInspector]
	public iGUIContainer Box;
	[HideInInspector]
	public iGUIButton Remover;
	
	public bool KeyBoard;
	
	public FunctionsWeapon FunctionsWeapon;
	public SwitchGun SwitchGuns;
	public TouchLook LookCamera;

	/// <summary>
	/// CustomTexture, CustomTextureUrl and CustomTextureName share indexes and are replaced by
	/// ImportCustomTexture. A texture slot stays null until its file has loaded.
	/// </summary>
	public Texture[] CustomTexture;
	public string[] CustomTextureUrl;
	private string[] CustomTextureName;

	/// <summary>
	/// The order here is the order of PrimitivesDropDown's options, so a selected index picks the
	/// prefab directly.
	/// </summary>
	public GameObject[] PrimitivesObjects;

	public GameObject[] NPCsStandartObjects;
	public Texture[] NPCsStandartObjectsIcon;
	public GameObject[] NPCsObjects;

	/// <summary>
	/// Holds whichever component ran Awake last.
	/// </summary>
	private static iGUICode_NewFunctionScene instance;

	/// <summary>
	/// On Android, ImportCustomTexture overwrites this with pathAndroid, so any later read of
	/// pathEditor sees the Android path.
	/// </summary>
	public string pathEditor = "C:/IxvovexBox2/";
	public string pathAndroid = "//mnt/sdcard/IxvovexBox2/";
	[HideInInspector]
	public iGUIRoot root1;
	
	/// <summary>
	/// Assigning here, before any Start runs, lets other scripts call getInstance from their own
	/// Start.
	/// </summary>
	private void Awake () {
		instance = this;
	}
	/// <summary>
	/// Returns null until an instance has run Awake.
	/// </summary>
	public static iGUICode_NewFunctionScene getInstance () {
		return instance;
	}
	private void Start () {
		StartCoroutine(ImportCustomTexture());
	}
	/// <summary>
	/// All three arrays are sized before any file loads. The yield on each WWW spreads loading over
	/// frames, so handlers that run meanwhile can see null textures.
	/// </summary>
	private IEnumerator ImportCustomTexture () {
		if(Application.platform == RuntimePlatform.Android){
			pathEditor = pathAndroid;
		}
		DirectoryInfo path = new DirectoryInfo(pathEditor + "Textures/");
		// A missing folder is created, so its listing is empty rather than an error.
		path.Create();
		FileInfo[] TextureInfo = path.GetFiles("*.png");
		CustomTexture = new Texture[TextureInfo.Length];
		CustomTextureUrl = new string[TextureInfo.Length];
		CustomTextureName = new string[TextureInfo.Length];

		for(int a = 0; a < CustomTextureUrl.Length; a++){
			// Cuts the last four characters, the ".png" extension, from the name: "wood.png" gives
			// "wood".
			int NameNumbers = TextureInfo[a].Name.Length - 4;
			CustomTextureName[a] = TextureInfo[a].Name.Remove(NameNumbers, 4);
			CustomTextureUrl[a] = TextureInfo[a].FullName;
			WWW www = new WWW("file://" + CustomTextureUrl[a]);
			yield return www;
			CustomTexture[a] = www.texture;
		}
	}
	/// <summary>
	/// Opens the balloons settings in place of the construction list. The weapon is switched only
	/// when slot 1 isn't already selected.
	/// </summary>
	public void Balloons_Click (iGUIButton caller) {
		BalloonsBox.enabled = true;
		ConstructionBox.enabled = false;
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Balloons;
		if(SwitchGuns.selectedWeapon!=1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	public void BalloonsBack_Click (iGUIButton caller) {
		BalloonsBox.enabled = false;
		ConstructionBox.enabled = true;
	}
	public void DynamiteBack_Click (iGUIButton caller) {
		DynamiteBox.enabled = false;
		ConstructionBox.enabled = true;
	}
	public void Dynamite_Click(iGUIButton caller){
		DynamiteBox.enabled = true;
		ConstructionBox.enabled = false;
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Dynamite;
		if(SwitchGuns.selectedWeapon!=1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	public void Scale_Click(iGUIButton caller){
		ConstructionBox.enabled = false;
		ScaleBox.enabled = true;
		// The scale tool sets the Rotate function.
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Rotate;
		if(SwitchGuns.selectedWeapon!=1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	public void ScaleBack_Click(iGUIButton caller){
		ConstructionBox.enabled = true;
		ScaleBox.enabled = false;
	}
	/// <summary>
	/// Unlike the other tools, no box is swapped; only the function and the weapon change.
	/// </summary>
	public void Remover_Click(iGUIButton caller){
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Remover;
		if(SwitchGuns.selectedWeapon!=1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	public void ThrusterBack_Click (iGUIButton caller) {
		ThrusterBox.enabled = false;
		ConstructionBox.enabled = true;
	}
	/// <summary>
	/// Keeps push and pull on different entries. When push is set to pull's entry it moves to 1
	/// from 0, to 7 from 8, and otherwise to pull + 1. For example, with pull at 3, picking 3 for
	/// push turns it into 4.
	/// </summary>
	public void ThrusterPush_ValueChange(iGUIDropDownList caller){
		if(ThrusterPush.selectedIndex == ThrusterPull.selectedIndex){
			if(ThrusterPush.selectedIndex == 0){
				ThrusterPush.selectedIndex = 1;
			}else if(ThrusterPush.selectedIndex == 8){
				ThrusterPush.selectedIndex = 7;
			}else{
				ThrusterPush.selectedIndex = ThrusterPull.selectedIndex + 1;
			}
		}
	}
	/// <summary>
	/// Mirror of ThrusterPush_ValueChange: a clash moves pull instead, to push + 1 unless it sits
	/// at 0 or 8.
	/// </summary>
	public void ThrusterPull_ValueChange(iGUIDropDownList caller){
		if(ThrusterPull.selectedIndex == ThrusterPush.selectedIndex){
			if(ThrusterPull.selectedIndex == 0){
				ThrusterPull.selectedIndex = 1;
			}else if(ThrusterPull.selectedIndex == 8){
				ThrusterPull.selectedIndex = 7;
			}else{
				ThrusterPull.selectedIndex = ThrusterPush.selectedIndex + 1;
			}
		}
	}
	public void ThrusterButton_Click (iGUIButton caller) {
		ThrusterBox.enabled = true;
		ConstructionBox.enabled = false;
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Thruster;
		if(SwitchGuns.selectedWeapon!=1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	public void Colour_Click (iGUIButton caller) {		
		ColourBox.enabled = true;
		RenderBox.enabled = false;
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Colour;
		if(SwitchGuns.selectedWeapon!=1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	public void ColourBack_Click (iGUIButton caller) {
		ColourBox.enabled = false;
		RenderBox.enabled = true;
	}
	public void TrailsBack_Click (iGUIButton caller) {
		TrailsBox.enabled = false;
		RenderBox.enabled = true;
	}
	public void Trails_Click (iGUIButton caller) {
		TrailsBox.enabled = true;
		RenderBox.enabled = false;
		// The option list is filled again on each open until every texture has loaded, then kept.
		// Files added later never appear.
		if(!UpdateListTextureTrails){
			// Clearing first makes option index a line up with texture index a for the assignment
			// below.
			TrailsTextureDropDown.removeAll();
			for(int a = 0; a < CustomTextureName.Length; a++){
				TrailsTextureDropDown.addOption(CustomTextureName[a]);
				TrailsTextureDropDown.options[a].image = CustomTexture[a];
			}
		}
		// IndexOf returns a negative number only when no slot is null. With no texture files the
		// array is empty, so the flag becomes true on the first open.
		UpdateListTextureTrails = System.Array.IndexOf(CustomTexture, null) < 0;
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Trails;
		if(SwitchGuns.selectedWeapon!=1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	public void TextureBack_Click (iGUIButton caller) {
		TextureBox.enabled = false;
		RenderBox.enabled = true;
	}
	public void TextureButton_Click (iGUIButton caller) {
		TextureBox.enabled = true;
		RenderBox.enabled = false;
		// Built on the same terms as the trails list.
		if(!UpdateListTextureTexture){
			TextureDropDown.removeAll();
			for(int a = 0; a < CustomTextureName.Length; a++){
				TextureDropDown.addOption(CustomTextureName[a]);
				TextureDropDown.options[a].image = CustomTexture[a];
			}
		}
		UpdateListTextureTexture = System.Array.IndexOf(CustomTexture, null) < 0;
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Textures;
		if(SwitchGuns.selectedWeapon!=1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	public void PrimitivesBack_Click (iGUIButton caller) {
		PrimitivesBox.enabled = false;
		ModelBox.enabled = true;
	}
	/// <summary>
	/// A negative selectedIndex means nothing is chosen. The ray starts at the middle of the screen
	/// through LookCamera and reaches at most 100 units. If it hits nothing, no object is made.
	/// </summary>
	public void PrimitivesApply_Click (iGUIButton caller) {
		if(PrimitivesDropDown.selectedIndex>=0){
			Ray ray = LookCamera.camera.ScreenPointToRay(new Vector3 (Screen.width / 2f, Screen.height / 2f, 0));
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 100)) {
				GameObject clone;
				// The clone is placed at the hit point with no rotation.
				clone = Instantiate(PrimitivesObjects[PrimitivesDropDown.selectedIndex], hit.point, Quaternion.identity) as GameObject;
				// Random.Range with integers excludes its upper bound, so the suffix is 0 to 998
				// and two clones can share a name.
				clone.name = "Primitives" + UnityEngine.Random.Range(0, 999).ToString();
			}
		}
	}
	public void Primitives_Click (iGUIButton caller) {
		PrimitivesBox.enabled = true;
		ModelBox.enabled = false;
		// The names come from the prefabs, so option indexes match PrimitivesObjects.
		if(!PrimitivesUpdateList){
			PrimitivesDropDown.removeAll();
			for(int a = 0; a < PrimitivesObjects.Length; a++){
				PrimitivesDropDown.addOption(PrimitivesObjects[a].name);
			}
			PrimitivesUpdateList = true;
		}
	}
	/// <summary>
	/// Builds the grid of NPC icons on the first open. Icon height is 0.3 / rows, so the icons
	/// shrink as rows are added, and the scroll area height is set to the row count.
	/// </summary>
	public void Standart_Click (iGUIButton caller) {
		NPCsBox.enabled = false;
		StandartContainer.enabled = true;
		if(!NPCsStandartUpdate){
			int a = 0;
			float x = 0.1f;
			float rows = 1f;
			// The row count is the icons divided by five (a row's icons) and rounded up, with at
			// least one row. For example, 25 icons give rows = 5.
			if(NPCsStandartObjectsIcon.Length>5){
				rows = Mathf.Ceil(NPCsStandartObjectsIcon.Length/5f);
			}
			// With 7 icons, rows = 2: each icon is 0.15 high, the first row sits at y 0.15 and the
			// second at 0.15 + 0.275 = 0.425.
			float TextureSize = 0.3f/rows;
			float TextureY = 0.3f/rows;
			StandartScroll.setAreaHeight(rows);
			for(;a < NPCsStandartObjectsIcon.Length;a++){
				iGUIImage icon;
				icon = StandartScroll.addElement<iGUIImage>();
				// The label holds the icon's index, which is the only value CreateStandartNPCs
				// receives about which icon was clicked.
				icon.label.text = a.ToString();
				icon.clickCallback += CreateStandartNPCs;
				icon.setPositionAndSize(new Rect(x,TextureY,0.15f,TextureSize));
				icon.image = NPCsStandartObjectsIcon[a];
				// x walks 0.1, 0.3, 0.5, 0.7, 0.9. After 0.9 it is set to -0.1 so the += 0.2 below
				// returns it to 0.1, and the next row starts 0.55 / rows lower.
				if(x == 0.9f){
					x = -0.1f;
					TextureY+=0.55f/rows;
				}
				x += 0.2f;
			}
		}
		NPCsStandartUpdate = true;
	}
	public void StandartBack_Click (iGUIButton caller) {
		NPCsBox.enabled = true;
		StandartContainer.enabled = false;
	}
	/// <summary>
	/// Prints the clicked icon's label text, the index set in Standart_Click.
	/// </summary>
	public void CreateStandartNPCs (iGUIElement caller){
		print(caller.label.text);
	}
}
